/*
 * Extends Uri with an API version and an Accept header value, so URIs with the same address but
 * different versions compare unequal and print differently. The string constructor creates a Uri
 * and passes it on, and the base is then rebuilt from its OriginalString.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public sealed class VersionedUri : Uri
    {
        private const string AcceptHeaderFormat = "application/vnd.zaldaren+json; version={0}";
        private readonly string acceptHeader;

        public byte ApiVersion { get; }
        /// <summary>
        /// An empty or null override falls back to the formatted default, e.g. version 3 gives
        /// "application/vnd.zaldaren+json; version=3".
        /// </summary>
        public string AcceptHeader => string.IsNullOrEmpty(acceptHeader) ? string.Format(AcceptHeaderFormat, ApiVersion) : acceptHeader;

        public VersionedUri(string uri, byte apiVersion, string acceptHeader = "")
            : this(new Uri(uri, UriKind.RelativeOrAbsolute), apiVersion, acceptHeader)
        {
        }

        public VersionedUri(Uri uri, byte apiVersion, string acceptHeader = "")
            : base(uri.OriginalString, UriKind.RelativeOrAbsolute)
        {
            ApiVersion = apiVersion;
            this.acceptHeader = acceptHeader;
        }

        /// <summary>
        /// Multiplication binds before XOR, so the base hash times 397 is XORed with ApiVersion.
        /// This mixes in the version that Equals also compares.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode() * 397 ^ ApiVersion;

        public override bool Equals(object comparand)
        {
            var other = comparand as VersionedUri;
            // The accept header is not compared, so two instances that differ only in their header
            // override are equal.
            return other is not null && base.Equals(other) && ApiVersion == other.ApiVersion;
        }

        public override string ToString() => $"{base.ToString()} v{ApiVersion}";
    }
}
