/*
 * Describes a file for JSON output; Newtonsoft writes MimeType under the key "mime-type", and the
 * other properties keep their own names.
 */
using Newtonsoft.Json;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class FileInfoViewModel
    {
        public string Name { get; set; }
        public string Extension { get; set; }
        public string Url { get; set; }
        [JsonProperty(PropertyName = "mime-type")]
        public string MimeType { get; set; }
        public long Size { get; set; }
    }
}
