using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Doubles.IO;
using ElbeLia.Packaging.Characters.ViewModel;

namespace ElbeLia.Packaging.Characters.Model
{
    /// <summary>
    /// Determines if a photographic character directory of pose files is consistent with its metadata file. If there
    /// are any missing poses or extra poses, returns false - if it all checks out returns true. Albeit an effort,
    /// does not check for pose images to be infact the correct dimenstions.
    /// </summary>
    internal sealed class PhotographicCharacterConsistencyChecker : ICharacterConsistencyChecker
    {
        private const string MetaExtension = ".csv";
        private const string Wildcard = "*";
        private const string FileExtension = ".png";

        private const string PhotographicCorruptedMetafile =
            "The photographic character delivery does not contain a metadata file or the metadata file is corrupted. It cannot be packaged.";
        private const string PhotographicNoFullPosesMessage =
            "The photographic character delivery does not contain any full poses. It cannot be packaged.";
        private const string PhotographicCorruptedPosesFormatMessage =
            "The following poses are incomplete. This photographic character delivery cannot be packaged.{0}";
        private const string PhotographicMissingOrExtraPosesFormatMessage =
            "The follow poses are listed in the metadata file, but are missing. They WILL NOT be included in the package.{0}{1}{0}The following poses exist in the package but are missing from the metadata file. They WILL be included in the package.{0}{2}{0}";
        private const string PhotographicConsistentDeliveryMessage =
            "The photographic character delivery is consistent!";
        private readonly IFileSystem fileSystem;
        private readonly IPhotographicCharacterMetaItemFactory photographicCharacterMetaItemFactory;
        private readonly IRawPhotographicCharacterPosesFactory rawPosesFactory;

        public PhotographicCharacterConsistencyChecker(IFileSystem fileSystem, IPhotographicCharacterMetaItemFactory photographicCharacterMetaItemFactory, IRawPhotographicCharacterPosesFactory rawPosesFactory)
        {
            this.fileSystem = fileSystem;
            this.photographicCharacterMetaItemFactory = photographicCharacterMetaItemFactory;
            this.rawPosesFactory = rawPosesFactory;
        }

        /// <summary>
        /// Determines whether a photographic character directory is consistent with its metadata file.
        /// </summary>
        /// <param name="directoryPath">Fully qualified path to the directory.</param>
        /// <returns>Tuple of bools (<see langword="true" /> if consistent, <see langword="false" /> if not) Whether or not this is photographic,
        /// and a string containing information for the progress dialog.</returns>
        public Task<(bool, bool, string)> CheckAsync(string directoryPath)
        {
            // The directory and metadata checks run on a thread pool thread so the caller is not
            // blocked by file access.
            return Task.Run<(bool, bool, string)>(() =>
                {
                    List<PhotographicCharacterMetaItem> metaItems;
                    IRawPhotographicCharacterPoses rawPoses;

                    var missingFilesList = new List<string>();
                    var extraFilesList = new List<string>();
                    var corruptedPoses = new List<string>();

                    // Only the top folder is searched; a metadata file in a subfolder is not found
                    // and counts as missing.
                    string[] metaFileNames = fileSystem.DirectoryGetFiles(directoryPath, Wildcard + MetaExtension, SearchOption.TopDirectoryOnly);

                    // There have to be one and only one metafile
                    if (metaFileNames.Length != 1)
                    {
                        return (false, false, PhotographicCorruptedMetafile);
                    }

                    // The stream stays open until the result is returned, since every return below
                    // is inside this using block.
                    using (Stream metafileStream = fileSystem.FileOpen(metaFileNames[0], FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // Get the list of meta files
                        metaItems = photographicCharacterMetaItemFactory.Create(metafileStream).ToList();

                        // But if no meta items were found, we have a problem.
                        if (!metaItems.Any())
                        {
                            return (false, false, PhotographicCorruptedMetafile);
                        }

                        // Create a list of all the files listed in the metafile that aren't in the actual directory.
                        missingFilesList.AddRange(metaItems.Where(metaItem => !fileSystem.FileExists(Path.Combine(directoryPath, metaItem.FilePath + FileExtension))).Select(metaItem => metaItem.FilePath));

                        // And a list of extra files that exist in the directory that aren't in the meta file.
                        string[] filePaths = fileSystem.DirectoryGetFiles(directoryPath, Wildcard + FileExtension, SearchOption.TopDirectoryOnly);
                        // Matching is a case-insensitive comparison of the file name without its
                        // extension against each metadata name.
                        extraFilesList.AddRange(filePaths.Where(filePath => !metaItems.Any(metaItem => string.Equals(Path.GetFileNameWithoutExtension(filePath), metaItem.FilePath, StringComparison.OrdinalIgnoreCase))).Select(Path.GetFileNameWithoutExtension));

                        // Pose grouping is left to the raw poses factory; only its full crop paths
                        // and their derived torso and headshot paths are checked here.
                        rawPoses = rawPosesFactory.Create(fileSystem, directoryPath);

                        rawPoses.FullCropFilePaths.ForEach(fullCropFilePath =>
                            {
                                // If we are missing a torso or headshot for a given full crop, that's terrible and they need to be made whole.
                                if (!fileSystem.FileExists(rawPoses.GetTorsoFilePath(fullCropFilePath)))
                                {
                                    // A full crop missing both its torso and headshot is still
                                    // added only once, since the headshot is checked only when the
                                    // torso exists.
                                    corruptedPoses.Add(fullCropFilePath);
                                }
                                else if (!fileSystem.FileExists(rawPoses.GetHeadshotFilePath(fullCropFilePath)))
                                {
                                    corruptedPoses.Add(fullCropFilePath);
                                }
                            });

                        // Sort all those lists for aesthetic purposes
                        missingFilesList.Sort();
                        extraFilesList.Sort();
                        corruptedPoses.Sort();

                        // Oh no, not a single full pose!
                        if (!rawPoses.FullCropFilePaths.Any())
                        {
                            // This and the corrupted check return false for both values, so
                            // packaging stops; missing or extra files still allow packaging but
                            // report it.
                            return (false, false, PhotographicNoFullPosesMessage);
                        }

                        if (corruptedPoses.Any())
                        {
                            // Each pose is put on its own tab-indented line; for ["a","b"] the
                            // appended text is "\ta" + newline + "\tb" + newline.
                            return (false, false, string.Format(PhotographicCorruptedPosesFormatMessage, corruptedPoses.Select(s => "\t" + s + Environment.NewLine).Aggregate(string.Empty, (current, s) => current + s)));
                        }

                        if (missingFilesList.Any() || extraFilesList.Any())
                        {
                            // Placeholder 0 is the newline, 1 the missing list and 2 the extra
                            // list, each built like the corrupted list.
                            return (true, false, string.Format(PhotographicMissingOrExtraPosesFormatMessage, Environment.NewLine, missingFilesList.Select(s => "\t" + s + Environment.NewLine).Aggregate(string.Empty, (current, s) => current + s), extraFilesList.Select(s => "\t" + s + Environment.NewLine).Aggregate(string.Empty, (current, s) => current + s)));
                        }

                        // Reached only when there are full poses, none corrupted and no missing or
                        // extra files.
                        return (true, true, PhotographicConsistentDeliveryMessage);
                    }
                }
            );
        }
    }
}
