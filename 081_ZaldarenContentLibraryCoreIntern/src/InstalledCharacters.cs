/*
 * Finds installed character package files and builds the expected package path for a character.
 * Folder paths are derived from the common program files folder each time they are read. All disk
 * access goes through the injected IFileSystem. Legacy and current illustrated packages share one
 * folder and differ only by extension, while photographic packages have their own folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Zaldaren.Doubles.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    /// <summary>
    /// Locates installed character packages under the Zaldaren\Characters folder in the machine's
    /// common program files. Each path list is scanned once, on first access, and then cached for
    /// the lifetime of the instance.
    /// </summary>
    internal sealed class InstalledCharacters : IInstalledCharacters
    {
        private const string ZaldarenFolderName = "Zaldaren";
        private const string CharactersFolderName = "Characters";
        private const string ThumbnailsFileName = "Thumbnails.zip";
        private const string IllustratedFolderName = "Illustrated";
        private const string PhotographicFolderName = "Photographic";
        private const string LegacyIllustratedCharacterFileExtension = ".acp";
        private const string IllustratedCharacterFileExtension = ".aic";
        private const string PhotographicCharacterFileExtension = ".apc";
        private const string Wildcard = "*";

        /// <summary>
        /// Recomputed on each read; only the file lists below are stored.
        /// </summary>
        private static string ZaldarenFolderPath => Path.Combine
            (Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), ZaldarenFolderName);

        private static string CharactersFolderPath => Path.Combine(ZaldarenFolderPath, CharactersFolderName);
        private static string IllustratedCharactersFolderPath => Path.Combine(CharactersFolderPath,IllustratedFolderName);
        private static string PhotographicCharactersFolderPath => Path.Combine(CharactersFolderPath, PhotographicFolderName);

        /// <summary>
        /// Null means the folder has not been scanned yet. Once set, a list is a read-only
        /// snapshot, so files added or removed later are not seen.
        /// </summary>
        private ReadOnlyCollection<string> legacyIllustratedCharacterFilePaths;
        private ReadOnlyCollection<string> illustratedCharacterFilePaths;
        private ReadOnlyCollection<string> photographicCharacterFilePaths;
        private readonly IFileSystem fileSystem;

        /// <summary>
        /// Returns only a path; nothing checks that Thumbnails.zip exists.
        /// </summary>
        public string ThumbnailsFilePath => Path.Combine(CharactersFolderPath, ThumbnailsFileName);

        public IEnumerable<string> LegacyIllustratedCharacterFilePaths
        {
            get
            {
                if (legacyIllustratedCharacterFilePaths != null)
                {
                    return legacyIllustratedCharacterFilePaths;
                }

                var paths = new List<string>();

                // A missing folder still caches an empty list, so a folder created later is not
                // picked up by this instance.
                if (fileSystem.DirectoryExists(IllustratedCharactersFolderPath))
                {
                    // Searches the top level only, using the pattern "*.acp".
                    paths.AddRange(fileSystem.DirectoryGetFiles(IllustratedCharactersFolderPath, $"{Wildcard}{LegacyIllustratedCharacterFileExtension}", SearchOption.TopDirectoryOnly));
                }

                legacyIllustratedCharacterFilePaths = paths.AsReadOnly();

                return legacyIllustratedCharacterFilePaths;
            }
        }

        public IEnumerable<string> IllustratedCharacterFilePaths
        {
            get
            {
                if (illustratedCharacterFilePaths != null)
                {
                    return illustratedCharacterFilePaths;
                }

                var packagePaths = new List<string>();

                if (fileSystem.DirectoryExists(IllustratedCharactersFolderPath))
                {
                    // Uses the same folder as the legacy scan with the pattern "*.aic", so one
                    // character may appear in both lists.
                    packagePaths.AddRange(fileSystem.DirectoryGetFiles(IllustratedCharactersFolderPath, $"{Wildcard}{IllustratedCharacterFileExtension}", SearchOption.TopDirectoryOnly));
                }

                illustratedCharacterFilePaths = packagePaths.AsReadOnly();

                return illustratedCharacterFilePaths;
            }
        }

        public IEnumerable<string> PhotographicCharacterFilePaths
        {
            get
            {
                if (photographicCharacterFilePaths != null)
                {
                    return photographicCharacterFilePaths;
                }

                var packagePaths = new List<string>();

                // Scans the separate photographic folder for "*.apc".
                if (fileSystem.DirectoryExists(PhotographicCharactersFolderPath))
                {
                    packagePaths.AddRange(fileSystem.DirectoryGetFiles(PhotographicCharactersFolderPath, $"{Wildcard}{PhotographicCharacterFileExtension}", SearchOption.TopDirectoryOnly));
                }

                photographicCharacterFilePaths = packagePaths.AsReadOnly();

                return photographicCharacterFilePaths;
            }
        }

        public InstalledCharacters(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }

        public string GetPackageFilePath(ICharacterMeta characterMeta)
        {
            // Builds a path whether or not the file exists. For example, illustrated id "abc"
            // gives <CommonProgramFiles>\Zaldaren\Characters\Illustrated\abc.aic. A legacy .acp
            // path is never produced here.
            switch (characterMeta.CharacterType)
            {
                case CharacterType.Illustrated:
                    return Path.Combine(IllustratedCharactersFolderPath, characterMeta.Id + IllustratedCharacterFileExtension);
                case CharacterType.Photographic:
                    return Path.Combine(PhotographicCharactersFolderPath, characterMeta.Id + PhotographicCharacterFileExtension);
                default:
                    // Any character type other than Illustrated or Photographic throws
                    // ArgumentOutOfRangeException.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
