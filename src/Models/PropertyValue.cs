/*
 * Stores one lookup value with a group name, display text, a stored value, a description, and an
 * optional parent and sort position. Several entity sets point back to it, each through its own
 * collection, so one value can act as a user department, a Sirkuler Sube or type, an event
 * registration type, or a support ticket status or subject.
 */
using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models
{
    public class PropertyValue
    {
        public PropertyValue()
        {
            // All six collections start empty rather than null on a new instance.
            this.UsersWithDepartment = new HashSet<User>();
            this.SirkulersWithSube = new HashSet<Sirkuler>();
            this.SirkulersWithType = new HashSet<Sirkuler>();
            this.EventRegistrationsWithType = new HashSet<EventRegistration>();
            this.SupportTicketsWithStatus = new HashSet<SupportTicket>();
            this.SupportTicketsWithSubject = new HashSet<SupportTicket>();
        }

        public int ID { get; set; }
        public string GroupName { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so a value need not have a parent.
        /// </summary>
        public Nullable<int> ParentProperty { get; set; }
        public Nullable<int> Sorting { get; set; }

        public virtual ICollection<User> UsersWithDepartment { get; set; }
        public virtual ICollection<Sirkuler> SirkulersWithSube { get; set; }
        public virtual ICollection<Sirkuler> SirkulersWithType { get; set; }
        public virtual ICollection<EventRegistration> EventRegistrationsWithType { get; set; }
        public virtual ICollection<SupportTicket> SupportTicketsWithStatus { get; set; }
        public virtual ICollection<SupportTicket> SupportTicketsWithSubject { get; set; }
    }
}
