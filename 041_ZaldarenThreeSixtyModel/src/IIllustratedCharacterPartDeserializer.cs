/*
 * Reads a sequence of illustrated character parts from a stream.
 */
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterPartDeserializer
    {
        IEnumerable<IIllustratedCharacterPart> Deserialize(Stream stream);
    }
}
