/*
 * Serializes checksums of every file beneath the output file's folder, except files named
 * FileManifestFilename, and does nothing when that folder is absent.
 */
using System.IO;

namespace Zaldaren.Player;

public static class FileManifestWriter
{
    public static void WriteFileManifest(FileInfo outputFile)
    {
        if (outputFile.Directory != null && outputFile.Directory.Exists)
        {
            ManifestSerializer<FileManifest>.Serialize(outputFile, FileManifest.CreateFromDirectory(outputFile.Directory, PublishManifestFileNames.FileManifestFilename));
        }
    }
}
