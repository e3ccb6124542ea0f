/*
 * Builds raw illustrated parts from a directory, using the file system, file name parser and part
 * factory passed in as arguments.
 */
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IRawIllustratedCharacterPartsFactory
{
    IRawIllustratedCharacterParts Create(
        IFileSystem fileSystem,
        IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser,
        IIllustratedCharacterPartFactory illustratedCharacterPartFactory,
        string directoryPath);
}
