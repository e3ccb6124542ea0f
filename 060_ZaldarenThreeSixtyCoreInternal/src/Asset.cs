/*
 * Represents an asset located by a persistence path. Equality, hashing and both operators depend
 * only on the dotted Id, so two assets with the same path but different checksums compare equal.
 */
using System;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal class Asset : IAsset, IEquatable<IAsset>, IFormattable, IPersistenceItem
    {
        private readonly IPersistencePath path;
        private readonly string checksum;

        /// <summary>
        /// Joins the path segments with dots, so a, b, c give a.b.c. Aggregate throws on an empty
        /// path.
        /// </summary>
        public string Id => Path.Aggregate((a, b) => a + "." + b);

        public string Checksum => checksum;

        public IPersistencePath Path => path;

        public Asset(IPersistencePath path, string checksum)
        {
            this.path = path;
            this.checksum = checksum;
        }

        public bool Equals(IAsset other)
        {
            if (other is null)
            {
                return false;
            }
            return ReferenceEquals(this, other)
                   || string.Equals(Id, other.Id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            return ReferenceEquals(this, obj)
                || obj is IAsset other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Resolves to object.Equals, which handles null operands before calling the override
        /// above.
        /// </summary>
        public static bool operator ==(Asset left, Asset right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Asset left, Asset right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Ignores format and provider. GetType().FullName names the runtime type, so a subclass
        /// prints its own name.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return ToString();
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} {{Id={1}, Checksum={2}}}", GetType().FullName, Id, Checksum);
    }
}
