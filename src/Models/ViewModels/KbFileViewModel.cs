/*
 * Builds a display and edit model for a knowledge-base file from a KbFile entity. It copies the
 * entity's fields and audit names, and it derives the download count and the read-only size, image
 * and category views.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using Humanizer;

namespace Norvovex.Cms.Models.ViewModels
{
    public class KbFileViewModel : Norvovex.Cms.Abstraction.Entity
    {
        /// <summary>
        /// Takes no arguments so that MVC model binding can create the model when a form is posted.
        /// </summary>
        public KbFileViewModel()
        {

        }

        public KbFileViewModel(KbFile x)
        {
            Id = x.Id;
            Description = x.Description;
            // The download count is the number of KbStats records at construction time. KbStats
            // must be non-null here or the constructor throws.
            DownloadCount = x.KbStats.Count;
            FileImage = x.FileImage;
            FileName = x.FileName;
            FilePath = x.FilePath;
            FileSize = x.FileSize;
            FileContent = x.FileContent;
            Language = x.Language;
            Name = x.Name;
            PublishDate = x.PublishDate;
            Permalink = x.Permalink;
            Status = x.Status;
            // ToList takes a snapshot into a list, so Categories filters that list rather than the
            // entity's collection.
            EntityProperties = x.EntityProperties.ToList();
            CreatedBy = x.CreatedBy;
            // The null-conditional operator leaves the creator and modifier names null when no
            // related user is loaded, instead of throwing.
            CreatedByName = x.CreatedByUser?.NameSurname;
            CreatedByUserName = x.CreatedByUser?.UserName;
            CreatedOn = x.CreatedOn;
            ModifiedBy = x.ModifiedBy;
            ModifiedByName = x.ModifiedByUser?.NameSurname;
            ModifiedByUserName = x.ModifiedByUser?.UserName;
            ModifiedOn = x.ModifiedOn;
        }

        public string Name { get; set; }
        public string FilePath { get; set; }
        public double FileSize { get; set; }
        /// <summary>
        /// Humanizer treats FileSize as bytes, so 1536 renders as "1.5 KB" with at most two
        /// decimals.
        /// </summary>
        public string HumanReadableFileSize => FileSize.Bytes().Humanize("#.##");
        public string FileImage { get; set; }
        public bool HasImage => !string.IsNullOrWhiteSpace(FileImage);
        public string Language { get; set; }
        public int Status { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string FileContent { get; set; }
        public string Permalink { get; set; }
        public System.Collections.Generic.IEnumerable<EntityProperty> EntityProperties { get; set; }
        /// <summary>
        /// Keeps only the properties whose PropertyType equals 104. The result is null, not empty,
        /// when EntityProperties is null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<EntityProperty> Categories => EntityProperties?.Where(x => x.PropertyType == 104);
        public string CategoriesText { get; set; }
        public int DownloadCount { get; set; }
        public DateTime PublishDate { get; set; }

        /// <summary>
        /// File and CoverPhoto are filled only by binding a multipart post. The mapping constructor
        /// never sets them.
        /// </summary>
        [DataType(DataType.Upload)]
        public HttpPostedFileBase File { get; set; }

        [DataType(DataType.Upload)]
        public HttpPostedFileBase CoverPhoto { get; set; }
    }
}
