/*
 * Creates raw photographic poses from a directory through the given file system.
 */
using Zaldaren.Doubles.IO;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IRawPhotographicCharacterPosesFactory
{
    IRawPhotographicCharacterPoses Create(IFileSystem fileSystem, string directoryPath);
}
