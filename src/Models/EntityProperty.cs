/*
 * Stores one string value, with an int PropertyType, against an entity id, and has optional
 * navigation to a Sirkuler or a KbFile.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class EntityProperty
    {
        public System.Guid Id { get; set; }
        public System.Guid EntityId { get; set; }
        public int PropertyType { get; set; }
        public string Value { get; set; }
        public virtual Sirkuler Sirkuler { get; set; }
        public virtual KbFile KbFile { get; set; }
    }
}
