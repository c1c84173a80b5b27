namespace Norvovex.Cms.Models
{
    /// <summary>
    /// Has no members, so it carries no data.
    /// </summary>
    public class ProductGroup
    {
    }
}
