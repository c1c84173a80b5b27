/*
 * Fixes the payload type to object, for results whose Data is untyped.
 */
namespace Norvovex.Cms.Models
{
    public class ApiResult : ApiResult<object>
    {
    }
}
