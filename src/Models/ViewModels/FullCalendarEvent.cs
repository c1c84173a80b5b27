/*
 * Holds one calendar event for transfer, with no logic: identity, title, optional start and end,
 * colours, link target, photo and description.
 */
using System;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class FullCalendarEvent
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool AllDay { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public string Location { get; set; }
        public string Tags { get; set; }
        public string Url { get; set; }
        public string ClassName { get; set; }
        public bool Editable { get; set; }
        public string Color { get; set; }
        public string BackgroundColor { get; set; }
        public string BorderColor { get; set; }
        public string TextColor { get; set; }
        /// <summary>
        /// DateString is kept apart from Start and End, and nothing here derives it from them or
        /// keeps it in step with them.
        /// </summary>
        public string DateString { get; set; }
        public string Description { get; set; }

        public string Urltarget { get; set; }
        public string Photo { get; set; }
    }
}
