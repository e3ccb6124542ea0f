/*
 * Writes a set of photographic poses as one XML document and returns it as a readable in-memory
 * stream positioned at its start.
 */
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;
using System.IO;

namespace ElbeLia.Packaging.Characters.Model;

internal sealed class PhotographicCharacterPoseSerializer : IPhotographicCharacterPoseSerializer
{
    private static XmlSerializer Serializer
    {
        get
        {
            // A new serializer is built on every read of this property.
            return new XmlSerializerFactory().CreateSerializer(typeof (PhotographicCharacterPoses)) ??
                   new XmlSerializer(typeof (PhotographicCharacterPoses));
        }
    }


    public Stream Serialize(IEnumerable<IPhotographicCharacterPose> photographicCharacterPoses)
    {
        Stream writeStream = new MemoryStream();
        Stream readStream = new MemoryStream();
        List<PhotographicCharacterPose> poses =
            photographicCharacterPoses.Cast<PhotographicCharacterPose>().ToList();
        PhotographicCharacterPoses characterPoses = new PhotographicCharacterPoses();
        characterPoses.AddRange(poses);
        using (var writer = XmlWriter.Create(writeStream))
        {
            Serializer.Serialize(writer, characterPoses);
            // The copy happens inside the using block, before the writer is disposed, so the writer
            // is flushed first; the copy is rewound for the caller to read.
            writer.Flush();
            writeStream.Seek(0, SeekOrigin.Begin);
            writeStream.CopyTo(readStream);
            readStream.Seek(0, SeekOrigin.Begin);
            // The returned stream is separate from the one that was written to, and the caller
            // owns and should dispose it.
            return readStream;
        }
    }
}
