namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class UsersGroup
    {
        /// <summary>
        /// Both collections start empty, so a new group can take pages and users before it is
        /// saved.
        /// </summary>
        public UsersGroup()
        {
            this.PageSecurties = new HashSet<PageSecurty>();
            this.Users = new HashSet<User>();
        }
    
        public System.Guid GroupID { get; set; }
        public string GroupFullname { get; set; }
        /// <summary>
        /// These flags are nullable bytes, so a check must handle null as well as 0 and 1.
        /// </summary>
        public Nullable<byte> GroupLevel { get; set; }
        public Nullable<byte> IsVisible { get; set; }
        public string Description { get; set; }
        public Nullable<byte> IsManager { get; set; }
        public bool IsEditable { get; set; }
    
        public virtual ICollection<PageSecurty> PageSecurties { get; set; }
        public virtual ICollection<User> Users { get; set; }
    }
}
