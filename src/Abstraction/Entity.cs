/*
 * A base record with a Guid identity plus audit data: when it was created and last modified, and
 * by whom.
 */
using System;

namespace Norvovex.Cms.Abstraction
{
    public class Entity
    {
        public Guid Id { get; set; }

        public DateTime CreatedOn { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public Guid ModifiedBy { get; set; }

        /// <summary>
        /// These are display strings kept beside the Guid audit ids, and nothing here keeps them in
        /// step with CreatedBy or ModifiedBy.
        /// </summary>
        public string CreatedByName { get; set; }
        public string CreatedByUserName { get; set; }
        public string ModifiedByName { get; set; }
        public string ModifiedByUserName { get; set; }
    }
}
