using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models
{
    public class KbFile
    {
        /// <summary>
        /// Collections start empty, so a new instance never has null navigation collections until
        /// they are reassigned.
        /// </summary>
        public KbFile()
        {
            this.KbStats = new HashSet<KbStat>();
            this.EntityProperties = new HashSet<EntityProperty>();
        }
        public System.Guid Id { get; set; }
        public string Permalink { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Stored as a double; nothing here fixes its unit.
        /// </summary>
        public double FileSize { get; set; }
        public string FileImage { get; set; }
        public string FileContent { get; set; }
        public string Language { get; set; }
        public int Status { get; set; }
        public System.DateTime PublishDate { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public System.Guid ModifiedBy { get; set; }

        public virtual ICollection<KbStat> KbStats { get; set; }
        public virtual ICollection<EntityProperty> EntityProperties { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
    }
}
