/*
 * Immutable holder for a deserialized value, the raw JSON it came from and a version string.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal class VersionedJsonResponse<T> : IVersionedJsonResponse<T>
    {
        public VersionedJsonResponse(T value, string rawJson, string version)
        {
            this.Value = value;
            this.RawJson = rawJson;
            this.Version = version;
        }

        /// <inheritdoc />
        public T Value { get; }

        /// <inheritdoc />
        public string RawJson { get; }

        /// <inheritdoc />
        public string Version { get; }
    }
}
