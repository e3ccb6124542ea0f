using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Writes the parts as the IllustratedCharacterParts XML document the content library reads back
/// from a package's metadata.
/// </summary>
internal sealed class IllustratedCharacterPartSerializer : IIllustratedCharacterPartSerializer
{
    public Stream Serialize(IEnumerable<IIllustratedCharacterPart> illustratedCharacterParts)
    {
        var parts = new IllustratedCharacterParts();
        // Every part must be the content library's own part class, as the factory creates them.
        parts.AddRange(illustratedCharacterParts.Cast<IllustratedCharacterPart>());

        var stream = new MemoryStream();
        new XmlSerializer(typeof(IllustratedCharacterParts)).Serialize(stream, parts);
        stream.Position = 0;
        return stream;
    }
}
