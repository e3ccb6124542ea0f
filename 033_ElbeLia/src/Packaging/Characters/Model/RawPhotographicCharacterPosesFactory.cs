/*
 * Creates raw photographic pose readers for a given directory through the supplied file system.
 */
using Zaldaren.Doubles.IO;

namespace ElbeLia.Packaging.Characters.Model;

internal sealed class RawPhotographicCharacterPosesFactory : IRawPhotographicCharacterPosesFactory
{
    public IRawPhotographicCharacterPoses Create(IFileSystem fileSystem, string directoryPath)
    {
        return new RawPhotographicCharacterPoses(fileSystem, directoryPath);
    }
}
