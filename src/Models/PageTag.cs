/*
 * Carries a single tag name as a string.
 */
namespace Norvovex.Cms.Models
{
    public class PageTag
    {
        public string TagName { get; set; }
    }
}
