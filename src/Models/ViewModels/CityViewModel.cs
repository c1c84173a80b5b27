using System;

namespace Norvovex.Cms.Models.ViewModels
{
    public class CityViewModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Bounds is text passed through unchanged.
        /// </summary>
        public string Bounds { get; set; }
        public string Responsible { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Stored exactly as the caller gives it; CityService never recounts it.
        /// </summary>
        public int CompanyCount { get; set; }
    }
}
