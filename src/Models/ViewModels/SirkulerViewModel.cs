using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models.ViewModels
{
    public class SirkulerViewModel : Norvovex.Cms.Abstraction.Entity
    {
        public string Lang { get; set; }
        public int Year { get; set; }
        public int No { get; set; }
        public int Sube { get; set; }
        public string SubeName { get; set; }
        public string SubeEmail { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string ShortDescription { get; set; }
        public string Keywords { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime Date { get; set; }
        public bool IsActive { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// A double here, while SupportFile keeps its size as text.
        /// </summary>
        public double FileSize { get; set; }
        /// <summary>
        /// Null when there is no owner.
        /// </summary>
        public Guid? Owner { get; set; }
        public int RecordType { get; set; }
        public string RecordTypeText { get; set; }
        public string OwningUserNameSurname { get; set; }
        public string OwningUserEmail { get; set; }
        public string OwningUserPhone { get; set; }
        public string OwningUserExt { get; set; }
        public string OwningUserDepartmentName { get; set; }
        /// <summary>
        /// Nothing initialises this list, so it starts null.
        /// </summary>
        public IEnumerable<EntityProperty> SirkulerProperties { get; set; }
    }
}
