/*
 * Wraps a payload of type T with a success flag, a message and a status code.
 */
namespace Norvovex.Cms.Models
{
    public class ApiResult<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
        public T Data { get; set; }
    }
}
