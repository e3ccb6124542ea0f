/*
 * Base type for heads and bodies, holding the shared id, path, perspective, part type and flipped
 * flag. Equality and hashing use Id alone, compared ordinally, so two parts with the same id are
 * equal whatever their other fields. The XmlInclude attributes let XmlSerializer handle both
 * derived types through this base.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    [XmlInclude(typeof(IllustratedCharacterBody))]
    [XmlInclude(typeof(IllustratedCharacterHead))]
    public abstract class IllustratedCharacterPart : IIllustratedCharacterPart
    {
        public abstract IIllustratedCharacterPart Flip();

        public string Id { get; set; }

        public string Path { get; set; }

        public IllustratedCharacterPerspective Perspective { get; set; }

        public IllustratedCharacterPartType Type { get; set; }

        public bool Flipped { get; set; }

        public bool Equals(IIllustratedCharacterPart other)
        {
            // A null other throws on other.Id. Equals(object) returns false for null before it
            // gets here.
            return string.Equals(Id, other.Id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is IIllustratedCharacterPart && Equals((IIllustratedCharacterPart)obj);
        }

        public override int GetHashCode()
        {
            // Hashes Id alone to agree with Equals, so a part whose Id is null throws here.
            return Id.GetHashCode();
        }
    }
}
