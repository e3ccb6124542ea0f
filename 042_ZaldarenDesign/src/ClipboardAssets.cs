/*
 * Collects copies of the project assets that clipboard providers reference, pairs each copy with a
 * file path holding its media, and adds them to a target project on paste. GetAssets gathers asset
 * guids from the providers, clones each asset found and records its temp or working file.
 * CreateXElement and ReadXElement carry that asset-to-file map through XML; when a file is gone,
 * ReadXElement copies the media out of the reader context's media data parts into pooled temp
 * files. For a project other than the source, Restore skips assets found by guid, records those
 * found by file name and adds clones loaded from the files for the rest. UpdateAssets then points
 * providers at the file-name matches, and Dispose disposes the held assets and, if it was created,
 * the temp file pool.
 */
using Zaldaren.Configuration;
using Zaldaren.Document;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Runtime.Serialization;
using Autofac;
using JetBrains.Annotations;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Zaldaren.Design;

[Serializable]
public sealed class ClipboardAssets : IDisposable, IXSerializable
{
    public const string LocalName = "clipboardAssets";
    private JoinableTaskFactory _jtf;
    /// <summary>
    /// Keys are cloned assets and values are the path of the file holding each asset's media, which
    /// may be null or empty when no file was found.
    /// </summary>
    private Dictionary<IAsset, string> Assets { get; } = new Dictionary<IAsset, string>();
    /// <summary>
    /// Null until Restore finishes; afterwards it maps clipboard asset guids to existing project
    /// assets matched by file name, and being non-null makes later Restore calls return early.
    /// </summary>
    private Dictionary<Guid, IAsset> _assetMatches;
    /// <summary>
    /// Lazy so the pool is only created when a recovery writes a temp file; Dispose checks
    /// IsValueCreated so it never creates a pool just to dispose it.
    /// </summary>
    private readonly Lazy<TempFilePool> _tempFilePool = new Lazy<TempFilePool>(() => new TempFilePool());
    /// <summary>
    /// Guid of the project the assets were copied from; Restore does nothing when pasting back into
    /// it.
    /// </summary>
    private readonly Guid _projectGuid;
    /// <summary>
    /// Resolved from the container on first use and cached in _jtf.
    /// </summary>
    private JoinableTaskFactory Jtf => _jtf ?? (_jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());

    public ClipboardAssets(Guid projectGuid)
    {
        this._projectGuid = projectGuid;
    }

    public ClipboardAssets(XElement element, IXContext context)
    {
        ReadXElement(element, context);
    }

    public void Dispose()
    {
        // Every key must implement IDisposable, since Cast throws on the first one that does not.
        foreach (IDisposable key in Assets.Keys.Cast<IDisposable>())
        {
            key.Dispose();
        }
        Assets.Clear();

        if (_tempFilePool.IsValueCreated)
        {
            _tempFilePool.Value.Dispose();
        }
    }

    public void GetAssets(IProject project, IEnumerable<IClipboardProjectDataProvider> projectDataProviders)
    {
        var providers = projectDataProviders ?? throw new ArgumentNullException(nameof(projectDataProviders));

        var result = new List<Guid>();
        foreach (var provider in providers)
        {
            // A provider that has its own project replaces the one passed in, and the replacement
            // carries on to later providers and to the lookups below, so the last non-null
            // provider project is the one searched.
            project = provider.Project ?? project;
            result.AddRange(provider.GetAssetGuids());
        }

        // Distinct drops guids reported by several providers, and the Keys.All check skips guids
        // already held from an earlier call, so repeated calls only add new assets.
        foreach (var guid in result.Distinct().ToList())
        {
            var asset = project.Assets.FindAsset(guid);
            if (asset != null && Assets.Keys.All(a => a.Guid != guid))
            {
                // The temp file written by SaveAssetToTempFile is preferred; when it is null or
                // empty, the working file is used if it exists on disk.
                var originalFileName = asset.SaveAssetToTempFile();
                var clonedAsset = (IAsset)asset.Clone();
                if (project.Languages != null)
                {
                    // Trims the clone's variants to the project's languages.
                    clonedAsset.Variants.RemoveLanguagesNotIn(project.Languages);
                }

                if (string.IsNullOrEmpty(originalFileName) && File.Exists(asset.WorkingFilename))
                {
                    originalFileName = asset.WorkingFilename;
                }

                // Only a clone of the concrete Asset type gets its WorkingFilename pointed at the
                // chosen file; other asset types keep their own.
                if (clonedAsset is Asset clonedMediaAsset &&
                    !string.IsNullOrEmpty(originalFileName))
                {
                    clonedMediaAsset.WorkingFilename = originalFileName;
                }

                Assets.Add(clonedAsset, originalFileName);
            }
        }
    }

    public void Restore(IProject project)
    {
        // Returns at once when pasting into the source project or when Restore has already run for
        // this instance.
        if ((this._projectGuid.Equals(project.Guid)) || (_assetMatches != null))
        {
            return;
        }

        var providerAssets = Assets;
        var projectAssets = project.Assets;
        var assetMatches = new Dictionary<Guid, IAsset>();
        foreach (var kvp in providerAssets)
        {
            var asset = kvp.Key;
            var filename = kvp.Value;

            // An asset that already has this guid in the project is left as it is and is not
            // recorded in the matches.
            var imsAsset = projectAssets.FindAsset(asset.Guid);
            if (imsAsset == null)
            {
                // A project asset with the same file name is reused instead of adding a copy, and
                // recording it lets UpdateAssets redirect provider references from the clipboard
                // guid to that asset.
                var fileMatchAsset = projectAssets.FindAssetByFileName(filename);
                if (fileMatchAsset != null)
                {
                    assetMatches[asset.Guid] = fileMatchAsset;
                    continue;
                }

                var clonedAsset = (IMutableAsset)asset.Clone();

                // Media is loaded only when the file exists; otherwise the clone is added without
                // loading a buffer here and keeps its cloned DateAdded.
                if (File.Exists(filename))
                {
                    using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        clonedAsset.SetBuffer(fileStream);
                        clonedAsset.DateAdded = DateTime.Now;
                    }
                }

                var resultAsset = (IAsset)clonedAsset;
                projectAssets.Add(resultAsset);

                // Track clipboard import analytics only for image assets that have buffer data
                if ((File.Exists(filename) || File.Exists(clonedAsset.OriginalFilename)) &&
                    AssetTypeCalculator.IsImage(clonedAsset.AssetType))
                {
                    ImageImportAnalytics.TrackImport(
                        Model.ImageImportSource.Clipboard, resultAsset);
                }
            }
        }

        // Assigned only after the loop, so it marks this instance as restored once every asset has
        // been handled.
        _assetMatches = assetMatches;
    }

    public void UpdateAssets(IClipboardProjectDataProvider projectDataProvider)
    {
        // Does nothing before Restore has run or when no asset was matched by file name.
        if (_assetMatches?.Count > 0)
        {
            foreach (var guid in projectDataProvider.GetAssetGuids().Where(g => _assetMatches.ContainsKey(g)))
            {
                projectDataProvider.UpdateAsset(guid, _assetMatches[guid]);
            }
        }
    }

    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var element = new XElement(name ?? LocalName);
        // With no assets the result is an empty element with no assets child, which ReadXElement
        // reads back as nothing.
        if (Assets.Any())
        {
            var assetsElement = new XElement(SerializationConstants.Assets);
            foreach (var kvp in Assets)
            {
                // Each asset element keeps its own type name so it can be read back.
                var assetElement = kvp.Key.CreateXElement(writer, null);
                // An asset whose CreateXElement returns null is left out of the output, file path
                // included.
                if (assetElement != null)
                {
                    assetElement.Add(new XAttribute(SerializationConstants.ClipboardFilename, kvp.Value));
                    assetsElement.Add(assetElement);
                }
            }
            element.Add(assetsElement);
        }
        return element;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        var assetsElement = element.Element(SerializationConstants.Assets);
        var nodeElements = assetsElement?.Elements();
        if (nodeElements == null)
        {
            return;
        }

        foreach (var assetElement in nodeElements)
        {
            IAsset asset;
            // The element's local name picks the concrete asset type; object3d elements are
            // skipped, and any unknown name throws, ending the whole read.
            switch (assetElement.Name.LocalName)
            {
                case "object3d":
                    continue;
                case "media":
                    asset = new Asset(assetElement, context);
                    break;
                case "audio":
                    asset = new AudioAsset(assetElement, context);
                    break;
                case "character":
                    asset = new CharacterAsset(assetElement, context);
                    break;
                case "svgasset":
                    asset = new VectorAsset(assetElement, context);
                    break;
                case "video":
                    asset = new VideoAsset(assetElement, context);
                    break;
                default:
                    throw new NotImplementedException("Unknown asset type: " + assetElement.Name.LocalName);
            }

            // A missing attribute gives a null file name, which File.Exists reports as absent, so
            // recovery is attempted.
            var filename = (string)assetElement.Attribute(SerializationConstants.ClipboardFilename);
            if (!File.Exists(filename))
            {
                // Jtf.Run waits synchronously for the async recovery without deadlocking a caller
                // on the main thread, and the recovered temp path, or the original one on failure,
                // is stored.
                filename = Jtf.Run(async () => await TryRecoverFromMediaDataPartAsync(context, asset, filename).ConfigureAwait(false));
            }

            Assets.Add(asset, filename);
        }
    }

    /// <summary>
    /// Attempts to recover a media file that is no longer on disk by extracting it
    /// from a media data part of the reader context.
    /// </summary>
    /// <param name="context">The reader context.</param>
    /// <param name="asset">The asset to recover.</param>
    /// <param name="originalPath">The original missing file path.</param>
    /// <returns>A recovered temp file path, or the original path if recovery fails.</returns>
    private async Task<string> TryRecoverFromMediaDataPartAsync(IXContext context, IAsset asset, string originalPath)
    {
        try
        {
            var partTypes = MediaDataPartTypeInfo.GetTargetExtension(AssetTypeTypeInfo.GetMediaDataPartType(asset.AssetType));
            // The part name is "R", then the unique key derived from the asset guid, then the
            // extension chosen from the asset type's media data part type.
            var partName = "R" + CommonUtils.GetUniqueKey(asset.Guid) + partTypes;
            if (context.GetMediaDataPart(partName) is not { } part)
            {
                return originalPath;
            }

            // Moves the read and copy onto the thread pool, off the caller's thread.
            await TaskScheduler.Default;

            using var stream = part.Read();

            // Save the position to restore later
            var originalPosition = stream.CanSeek ? stream.Position : (long?)null;
            if (stream.CanSeek)
            {
                // Copies from the start of the part regardless of where its stream was positioned.
                stream.Position = 0;
            }

            try
            {
                var tempFile = PathHelper.GetTempFileName(partTypes);
                // The file is registered before it is written, so it is still disposed with the
                // pool if the copy throws.
                _tempFilePool.Value.Add(tempFile);
                using var tempFileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.None);
                await stream.CopyToAsync(tempFileStream).ConfigureAwait(false);
                return tempFile;
            }
            finally
            {
                // Restore the original position
                if (originalPosition.HasValue)
                {
                    stream.Position = originalPosition.Value;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure is reported without being awaited, and the original path is returned so
            // ReadXElement carries on with the missing file.
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            return originalPath;
        }
    }

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    private static class SerializationConstants
    {
        [UsedImplicitly] public const string Assets = "assets";

        [UsedImplicitly] public const string ClipboardFilename = "clipboardFilename";
    }
}
