/*
 * Saves a manifest of type T as data-contract XML and loads it back, returning a new T when the
 * input file does not exist.
 */
using System.IO;
using Zaldaren.Xml;

namespace Zaldaren.Player;

internal static class ManifestSerializer<T> where T : new()
{
    public static void Serialize(FileInfo outputFile, T manifest)
    {
        XmlHelper.WriteXmlUsingDataContract(outputFile, manifest);
    }

    public static T Deserialize(FileInfo inputFile)
    {
        return inputFile.Exists ? XmlHelper.ReadXmlUsingDataContract<T>(inputFile) : new T();
    }
}
