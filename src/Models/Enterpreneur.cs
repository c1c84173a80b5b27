/*
 * Holds the profile of one company entry, with contact details, descriptive text, media fields,
 * creation and modification times, and a visibility value.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class Enterpreneur
    {
        public System.Guid Id { get; set; }
        public string Company { get; set; }
        public string PageName { get; set; }
        /// <summary>
        /// Nullable, so an unknown value is stored as null rather than as zero.
        /// </summary>
        public Nullable<int> EstablishedOn { get; set; }
        public string Founders { get; set; }
        public string City { get; set; }
        public string Slogan { get; set; }
        public string Description { get; set; }
        public string Website { get; set; }
        public string Program { get; set; }
        public string ProgramDetails { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Sector { get; set; }
        public string FiledOfActivity { get; set; }
        public string Logo { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        /// <summary>
        /// Nullable, so a row can exist before this date is set.
        /// </summary>
        public Nullable<System.DateTime> KvkkPermissionDate { get; set; }
        /// <summary>
        /// Stored as an int, so it can hold more than two states.
        /// </summary>
        public int Visible { get; set; }
        public string Video { get; set; }
    }
}
