/*
 * Carries member and account counts, per-category ticket counts and a date range for a statistics
 * page. HasData is a flag that whoever fills the model sets.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class StatisticViewModel
    {
        public int PersonalMember { get; set; }
        public int CorporateMember { get; set; }
        public int AccountStatusPassive { get; set; }
        public int AccountStatusActive { get; set; }
        public int MembershipAssociation { get; set; }
        public int NotMembershipAssociation { get; set; }
        public List<TicketCategory> TicketCategories { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool HasData { get; set; }
    }

    /// <summary>
    /// One named, coloured slice of the ticket statistics with its count.
    /// </summary>
    public class TicketCategory
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public string Color { get; set; }
    }
}
