/*
 * Flattens a stored User row into a session-friendly object, copying profile fields, turning the
 * numeric status into a flag and parsing the JSON-encoded group list. IsPerformans then tests the
 * user id, primary group and group list against the Defaults constants.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class AuthenticatedUser
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string NameSurname { get; set; }
        public string Company { get; set; }
        public string TitleTr { get; set; }
        public string TitleEn { get; set; }
        public string Email { get; set; }
        public Guid? GroupId { get; set; }
        public List<Guid> Groups { get; set; }
        public string City { get; set; }
        public bool Status { get; set; }
        public string Country { get; set; }
        public string Tel { get; set; }
        public string Faks { get; set; }
        public string Gsm { get; set; }

        public AuthenticatedUser()
        {
        }

        public AuthenticatedUser(User user) : this()
        {
            Id = user.UserID;
            UserName = user.UserName;
            NameSurname = user.UserName;
            Company = user.Company;
            TitleTr = user.Title_TR;
            TitleEn = user.Title_EN;
            Email = user.Email;
            GroupId = user.GroupID;
            City = user.City;
            // Only a stored status of exactly 1 counts as active; every other value gives false.
            Status = user.Status == 1;
            Country = user.Country;
            Tel = user.Tel;
            Faks = user.Faks;
            Gsm = user.Gsm;
            try
            {
                // The column holds a JSON array of Guids. Malformed JSON is caught and ignored,
                // which leaves Groups null so the fallback below takes over.
                Groups = !string.IsNullOrWhiteSpace(user.Groups) ? JsonConvert.DeserializeObject<List<Guid>>(user.Groups) : null;
            }
            catch (Exception)
            {
            }
            // Requires GroupId to have a value whenever the parsed list is missing or empty,
            // because .Value throws on null. Otherwise Groups becomes a one-item list holding the
            // primary group.
            if (Groups == null || !Groups.Any()) Groups = new List<Guid> { GroupId.Value };
        }

        public bool IsPerformans()
        {
            // Relies on Groups being non-null, which the User constructor always ensures but the
            // parameterless one does not.
            return Id == Defaults.Users.Performans || GroupId == Defaults.Groups.Performans || Groups.Contains(Defaults.Groups.Performans);
        }

    }

}
