/*
 * Collects the assets that copied items refer to, so that a paste into another project can find or
 * recreate them. GetAssets asks every provider for asset guids and stores a clone of each asset
 * found, together with a temp file or its existing working file. Restore runs only for a different
 * project. Each copied asset whose guid is absent there is either matched to an existing asset
 * with the same file, or added as a clone loaded from the file. UpdateAssets then repoints a
 * provider's guids to the matched assets, so it only has an effect after Restore.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.Design.DataModel.Clipboard
{
    /// <summary>
    /// Manages the assets involved in a clipboard operation.
    /// </summary>
    [Serializable]
    public sealed class ClipboardAssets : IDisposable
    {
        /// <summary>
        /// Maps each stored asset clone to the file holding its data; the path stays null or empty
        /// when saving gave no temp file and the working file did not exist.
        /// </summary>
        private Dictionary<IAsset, string> Assets { get; } = new Dictionary<IAsset, string>();

        /// <summary>
        /// Copied guid to existing target asset found by file name; null until Restore runs, and
        /// once set it blocks further Restore calls.
        /// </summary>
        private Dictionary<Guid, IAsset> assetMatches;

        private readonly Guid projectGuid;

        public ClipboardAssets(Guid projectGuid)
        {
            this.projectGuid = projectGuid;
        }

        /// <summary>
        /// Disposes of the instance.
        /// </summary>
        /// <remarks>This method disposes the temporary files.</remarks>
        public void Dispose()
        {
            // Every key is cast to IDisposable and disposed before the dictionary is emptied.
            Assets.Keys.Cast<IDisposable>().ForEach(a => a.Dispose());
            Assets.Clear();
        }

        public void GetAssets(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
        {
            if(projectDataProviders == null)
            {
                throw new ArgumentNullException(nameof(projectDataProviders));
            }
            List<Guid> list = new List<Guid>();
            foreach (IClipboardProjectDataProvider projectDataProvider in projectDataProviders)
            {
                // A provider's own project replaces the argument, so lookups below use the last
                // non-null provider project, or the argument when none has one.
                project = projectDataProvider.Project ?? project;
                list.AddRange(projectDataProvider.GetAssetGuids());
            }
            // Distinct drops guids reported by several providers, and the Keys check below skips
            // guids already stored by an earlier call.
            foreach(Guid thisguid in list.Distinct().ToList())
            {
                var asset = project.Assets.FindAsset(thisguid);
                if (asset != null && Assets.Keys.All(a => a.Guid != thisguid))
                {
                    string assetFile = asset.SaveAssetToTempFile();
                    //I want this asset to remain, so I add a clone as the key
                    var assetClone = (IAsset)asset.Clone();
                    // Falls back to the working file only when no temp file path came back and
                    // that file exists on disk.
                    if (string.IsNullOrEmpty(assetFile) && File.Exists(asset.WorkingFilename))
                    {
                        assetFile = asset.WorkingFilename;
                    }
                    Assets.Add(assetClone, assetFile);
                }
            }
        }

        public void Restore(IProject project)
        {
            // Returns with no change when pasting into the source project or after an earlier
            // Restore, so assets are added at most once per instance.
            if (projectGuid.Equals(project.Guid) || assetMatches != null)
            {
                return;
            }
            var data = Assets;
            var assets = project.Assets;

            Dictionary<Guid, IAsset> matches = new Dictionary<Guid, IAsset>();

            foreach (var kvp in data)
            {
                var asset = kvp.Key;
                var assetFile = kvp.Value;

                // Assets whose guid already exists in the target need no match, because that guid
                // stays valid there.
                if (assets.FindAsset(asset.Guid) == null)
                {
                    //Try to check the file system first to see if this is already present
                    IAsset fileAsset = assets.FindAssetByFileName(assetFile);
                    if (fileAsset != null)
                    {
                        matches[asset.Guid] = fileAsset;
                    }
                    else
                    {
                        // I don't want the guids to match that's the whole point
                        var assetClone = (IMutableAsset)asset.Clone();
                        // Without a readable file, the clone is added with no buffer loaded and no
                        // DateAdded set.
                        if (File.Exists(assetFile))
                        {
                            using(var fileStream = new FileStream(assetFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                assetClone.SetBuffer(fileStream);
                            }
                            assetClone.DateAdded = DateTime.Now;
                        }

                        IAsset nonMutableassetClone = assetClone as IAsset;

                        assets.Add(nonMutableassetClone);

                        // Only newly added image clones count as copy-paste imports; assets
                        // matched by file are not tracked.
                        if (AssetTypeCalculator.IsImage(assetClone.AssetType))
                        {
                            ImageImportAnalytics.TrackImport(ImageImportSource.CopyPaste, nonMutableassetClone);
                        }
                    }
                }
            }
            assetMatches = matches;
        }
        
        public void UpdateAssets(IClipboardProjectDataProvider projectDataProvider)
        {
            if (assetMatches != null && assetMatches.Count > 0)
            {
                // Only guids that have a file match are updated, each to its matched asset.
                foreach (Guid key in projectDataProvider.GetAssetGuids().Where(g => assetMatches.ContainsKey(g)))
                {
                    projectDataProvider.UpdateAsset(key, assetMatches[key]);
                }
            }
        }
    }
}
