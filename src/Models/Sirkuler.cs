namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Sirkuler
    {
        /// <summary>
        /// EntityProperties starts empty, so it is never null on a new instance unless reassigned.
        /// </summary>
        public Sirkuler()
        {
            this.EntityProperties = new HashSet<EntityProperty>();
        }
    
        public System.Guid ID { get; set; }
        public string Lang { get; set; }
        public int Year { get; set; }
        public int No { get; set; }
        public int Sube { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public System.DateTime Date { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Owner is optional. The Owner* text fields are separate values, not read through
        /// OwningUser.
        /// </summary>
        public Nullable<System.Guid> Owner { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public System.Guid ModifiedBy { get; set; }
        public string ShortDescription { get; set; }
        public string Keywords { get; set; }
        public string FileName { get; set; }
        public double FileSize { get; set; }
        public int RecordType { get; set; }
        /// <summary>
        /// ContentType may be null, while RecordType always holds a value.
        /// </summary>
        public Nullable<int> ContentType { get; set; }
        public string OwnerName { get; set; }
        public string OwnerEmail { get; set; }
        public string OwnerPhone { get; set; }
        public string OwnerExt { get; set; }
        public string OwnerDepartment { get; set; }
    
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual User OwningUser { get; set; }
        public virtual PropertyValue SubePv { get; set; }
        public virtual ICollection<EntityProperty> EntityProperties { get; set; }
        public virtual PropertyValue RecordTypePv { get; set; }
    }
}
