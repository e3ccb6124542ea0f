/*
 * Opts into the legacy deserializer, since UseLegacyDeserializer is fixed to true.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    public sealed class LegacyThemeDeserializable : IDeserializable
    {
        public bool UseLegacyDeserializer => true;
    }
}
