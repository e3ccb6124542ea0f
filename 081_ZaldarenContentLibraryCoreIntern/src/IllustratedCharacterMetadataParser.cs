/*
 * Adapts the injected part deserializer to the metadata-parser interface. Parse passes the stream
 * straight through and returns whatever parts it yields, with no checks or buffering.
 */
using System.Collections.Generic;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class IllustratedCharacterMetadataParser : IMetadataParser<IIllustratedCharacterPart>
    {
        /// <summary>
        /// Set by the constructor without a null check, so a null deserializer only fails when
        /// Parse runs.
        /// </summary>
        private readonly IIllustratedCharacterPartDeserializer illustratedCharacterPartDeserializer;

        public IllustratedCharacterMetadataParser(IIllustratedCharacterPartDeserializer illustratedCharacterPartDeserializer)
        {
            this.illustratedCharacterPartDeserializer = illustratedCharacterPartDeserializer;
        }

        public IEnumerable<IIllustratedCharacterPart> Parse(Stream metadataStream)
        {
            return illustratedCharacterPartDeserializer.Deserialize(metadataStream);
        }
    }
}
