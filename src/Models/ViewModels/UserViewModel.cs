/*
 * Maps a User entity into an editable model, with length and email validation on the contact
 * fields. The constructor resolves the department text and group. It also parses the Groups string
 * as JSON into MemberOfGroups. GroupName and DepartmentText give empty strings when the related
 * records are missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class UserViewModel : Norvovex.Cms.Abstraction.Entity
    {
        public UserViewModel()
        {

        }

        public UserViewModel(User x)
        {
            // The entity's UserID becomes the inherited Id.
            Id = x.UserID;
            Address = x.Address;
            City = x.City;
            Company = x.Company;
            Country = x.Country;
            Departman = x.Departman;
            DepartmentPv = x.DepartmentPv;
            // An empty string is used instead of null when no department value is linked.
            DepartmentText = x.DepartmentPv?.Text ?? "";
            RecordType = x.RecordType;
            Email = x.Email;
            Extension = x.Extension;
            Faks = x.Faks;

            // GroupId, Group and Groups come from three separate entity members and are not
            // cross-checked here.
            GroupId = x.GroupID;
            Group = x.UsersGroup;
            Groups = x.Groups;

            Gsm = x.Gsm;
            NameSurname = x.NameSurname;
            Status = x.Status;
            Tel = x.Tel;
            TitleEn = x.Title_EN;
            TitleTr = x.Title_TR;
            UserName = x.UserName;
            UserPassword = x.UserPassword;
            Zipcode = x.Zipcode;
            Sorting = x.Sorting;

            CreatedBy = x.CreatedBy;
            CreatedByName = x.CreatedByUser?.NameSurname;
            CreatedByUserName = x.CreatedByUser?.UserName;
            CreatedOn = x.CreatedOn;

            ModifiedBy = x.ModifiedBy;
            ModifiedByName = x.ModifiedByUser?.NameSurname;
            ModifiedByUserName = x.ModifiedByUser?.UserName;
            ModifiedOn = x.ModifiedOn;
            // Groups is expected to be a JSON array of Guid strings. Invalid JSON, or a null
            // string, which JsonConvert rejects with an exception, leaves an empty list. The
            // literal "null" deserializes to a null list without throwing.
            try
            {
                MemberOfGroups = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Guid>>(Groups);
            }
            catch (Exception)
            {
                MemberOfGroups = new List<Guid>();
            }
        }

        /// <summary>
        /// MaxLength counts characters. Each message states the same limit as its attribute.
        /// </summary>
        [MaxLength(50, ErrorMessage = "Bu alan en fazla 50 karakter olabilir")]
        public string UserName { get; set; }

        [MaxLength(255, ErrorMessage = "Bu alan en fazla 255 karakter olabilir")]
        public string UserPassword { get; set; }

        [MaxLength(50, ErrorMessage = "Bu alan en fazla 50 karakter olabilir")]
        public string NameSurname { get; set; }

        [MaxLength(255, ErrorMessage = "Bu alan en fazla 255 karakter olabilir")]
        public string Company { get; set; }

        [MaxLength(255, ErrorMessage = "Bu alan en fazla 255 karakter olabilir")]
        public string TitleTr { get; set; }

        public string TitleEn { get; set; }


        [MaxLength(255, ErrorMessage = "Bu alan en fazla 255 karakter olabilir")]
        [System.ComponentModel.DataAnnotations.EmailAddress(ErrorMessage = "Geçerli bir e-posta adresi belirtiniz")]
        public string Email { get; set; }

        [MaxLength(100, ErrorMessage = "Bu alan en fazla 100 karakter olabilir")]
        public string Tel { get; set; }

        [MaxLength(50, ErrorMessage = "Bu alan en fazla 50 karakter olabilir")]
        public string Extension { get; set; }

        [MaxLength(100, ErrorMessage = "Bu alan en fazla 100 karakter olabilir")]
        public string Faks { get; set; }

        [MaxLength(100, ErrorMessage = "Bu alan en fazla 100 karakter olabilir")]
        public string Gsm { get; set; }

        [MaxLength(100, ErrorMessage = "Bu alan en fazla 100 karakter olabilir")]
        public string City { get; set; }

        [MaxLength(255, ErrorMessage = "Bu alan en fazla 255 karakter olabilir")]
        public string Address { get; set; }

        [MaxLength(10, ErrorMessage = "Bu alan en fazla 10 karakter olabilir")]
        public string Zipcode { get; set; }

        [MaxLength(50, ErrorMessage = "Bu alan en fazla 50 karakter olabilir")]
        public string Country { get; set; }
        public int Status { get; set; }
        public int RecordType { get; set; }

        [Required(ErrorMessage = "Bir grup seçiniz")]
        public Guid GroupId { get; set; }

        public UsersGroup Group { get; set; }
        /// <summary>
        /// The result is an empty string when Group is null.
        /// </summary>
        public string GroupName => Group?.GroupFullname ?? "";

        /// <summary>
        /// MemberOfGroups is derived from Groups only in the mapping constructor. Changing either
        /// one afterwards does not update the other.
        /// </summary>
        public List<Guid> MemberOfGroups { get; set; }
        public string Groups { get; set; }
        public int? Departman { get; set; }
        public string DepartmentText { get; set; }
        public PropertyValue DepartmentPv { get; set; }
        public double Sorting { get; set; }
    }
}
