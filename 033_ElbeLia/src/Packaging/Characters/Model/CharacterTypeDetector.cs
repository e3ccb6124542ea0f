using System;
using System.IO;
using System.Linq;
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Tells a delivery's character type by its files: .svg parts are illustrated, .png poses are
/// photographic. The .csv metadata file does not count.
/// </summary>
internal sealed class CharacterTypeDetector : ICharacterTypeDetector
{
    private const string MetaExtension = ".csv";
    private const string IllustratedExtension = ".svg";
    private const string PhotographicExtension = ".png";

    private readonly IFileSystem fileSystem;

    public CharacterTypeDetector(IFileSystem fileSystem)
    {
        this.fileSystem = fileSystem;
    }

    /// <summary>
    /// Throws ArgumentException when the files have mixed or other extensions, or there are none.
    /// </summary>
    public CharacterType Detect(string directoryPath)
    {
        var extensions = fileSystem.DirectoryGetFiles(directoryPath, "*", SearchOption.TopDirectoryOnly)
            .Select(filePath => Path.GetExtension(filePath).ToLowerInvariant())
            .Where(extension => extension != MetaExtension)
            .Distinct()
            .ToList();

        if (extensions.Count == 1)
        {
            switch (extensions[0])
            {
                case IllustratedExtension:
                    return CharacterType.Illustrated;
                case PhotographicExtension:
                    return CharacterType.Photographic;
            }
        }

        throw new ArgumentException(directoryPath);
    }
}
