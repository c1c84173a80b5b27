/*
 * Declares four text transform options; None is first, so it is the enum's default value.
 */
namespace Norvovex.Cms.HtmlHelpers
{
    public enum TextTransformType
    {
        None,
        UpperCase,
        LowerCase,
        TitleCase
    }
}
