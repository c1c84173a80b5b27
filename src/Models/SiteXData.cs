/*
 * Carries one list of host names, which stays null until assigned.
 */
using System.Collections.Generic;
using System.Web;

namespace Norvovex.Cms.Models
{
    public class SiteXDataModel
    {
        public List<string> HostNames { get; set; }
    }
}
