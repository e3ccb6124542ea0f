/*
 * Reads an XML list of illustrated character parts from a stream with XmlSerializer. It also
 * declares IllustratedCharacterParts as the root list type to deserialize into.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class IllustratedCharacterPartDeserializer : IIllustratedCharacterPartDeserializer
    {
        /// <summary>
        /// This is an expression-bodied property, so every access, and thus every Deserialize call,
        /// builds a new serializer.
        /// </summary>
        private static XmlSerializer Serializer => new XmlSerializerFactory().CreateSerializer(typeof(IllustratedCharacterParts)) 
                                                   ?? new XmlSerializer(typeof(IllustratedCharacterParts));

        public IEnumerable<IIllustratedCharacterPart> Deserialize(Stream stream)
        {
            // The cast holds because IllustratedCharacterParts is a List of parts, which is
            // covariantly an IEnumerable of the interface.
            return (IEnumerable<IIllustratedCharacterPart>)Serializer.Deserialize(stream);
        }
    }

    public sealed class IllustratedCharacterParts : List<IllustratedCharacterPart> { }
}
