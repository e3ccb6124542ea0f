/*
 * Lets the user edit the single selected video shape through Wrapper.Edit and, if editing
 * succeeds, replaces the shape's asset with a newly created one inside an undo group. The command
 * wraps the formatter's current video in a VideoShim. For a non-imported video it builds an as-is
 * encoding package; for an imported one it deep-clones the asset's package. It also passes
 * ConvertVideoForEditing so the editor can import a file it is given. The result flows through
 * UpdateVideoAsset, ConfigureNewVideoAsset and FinishUpdateVideoAsset. ReplaceVideoAsset reuses
 * that finishing path to swap in a video from a file or from an existing asset.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Video;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Video.Design;
using Zaldaren.Video.Encoder;
using System;
using System.IO;
using System.Windows.Forms;
using Img = Zaldaren.Resources.StockResources;
using Wrapper = Zaldaren.Video.Design.Wrapper;

namespace Zaldaren.Design.Commands.Ribbon;

using Dialogs = Zaldaren.Video.Design.Dialogs;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

public class RibbonMovieEditorCommand : BaseCommand
{
    public RibbonMovieEditorCommand()
    {
        Image = Img.GetSharedImage(Zaldaren.Resources.StockImages.EditVideoIcon16);
        Shortcut = Shortcut.None;
        // Subscribes to the two events whose changes can alter the result of CanEditVideo.
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
    }

    public override string Text => Zaldaren.Design.Properties.Resources.EditNewLineVideo;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.VideoEditorToolTip;

    protected override void OnExecute(params object[] values)
    {
        // VideoShim.From returns null when there is no current video, so the command then does
        // nothing.
        var video = VideoShim.From(FormatterContext.Video);
        if (video != null)
        {
            EditVideo(video);
        }
    }

    /// <summary>
    /// Reuses the stored source asset only when its Source equals the editor's reported source
    /// path. Otherwise it creates an encoded asset from the input file, copies the current asset's
    /// properties, and names it from the file. For example, a source of "clip.mov" that differs
    /// from the stored source gives a new asset whose display name is derived from "clip.mov".
    /// </summary>
    private static IAsset GetSourceAsset(IEditableVideo video, string sourceFilePath, string inputFilePath)
    {
        if (video.SourceAsset == null || video.SourceAsset.Source != sourceFilePath)
        {
            return Project.Assets.CreateEncodedAsset(inputFilePath, sourceFilePath, mutableAsset =>
            {
                if (video.Asset is IVideoAsset asset)
                {
                    mutableAsset.CopyPropertiesFrom(asset);
                }
                mutableAsset.Source = sourceFilePath;
                mutableAsset.CalculateDisplayName(Path.GetFileName(sourceFilePath));
            });
        }

        return video.SourceAsset;
    }

    /// <summary>
    /// Returns false and leaves the path unchanged when the file is not a valid movie or the import
    /// fails. The warning appears only for failures that were not a user cancel. On success the ref
    /// path becomes the importer's output file.
    /// </summary>
    private static bool ConvertVideoForEditing(ref string videoFilePath)
    {
        if (!RibbonMovieFromFileCommand.IsValidMovie(videoFilePath))
        {
            return false;
        }

        var result = VideoImporter.Import(
            videoFilePath,
            forVideoEditor: true);

        var success = result.Success;
        if (!success)
        {
            if (!result.Cancelled)
            {
                VideoImporter.ShowInvalidVideoWarning();
            }
        }
        else
        {
            videoFilePath = result.Video.OutputFilePath;
        }

        return success;
    }

    public static void EditVideo(IEditableVideo video)
    {
        // A non-null asset that is not an IVideoAsset throws InvalidCastException here.
        var asset = (IVideoAsset)video.Asset;
        var customName = asset.DisplayName;
        var assetPath = asset.WorkingFilename;
        // If the wrapper can't import the working file, only an error dialog is shown and nothing
        // changes.
        if (!Wrapper.CanImport(assetPath))
        {
            using (var dialog = new Dialogs.OpenErrorDialog(Zaldaren.Design.Properties.Resources.Edited))
            {
                dialog.ShowDialog();
            }
            return;
        }

        // Non-imported videos are edited from their working file as is; imported ones reuse the
        // asset's encoding settings.
        var sourceAsset = video.IsImported ? video.SourceAsset : null;
        IEncodingPackage encodingPackage;
        if (sourceAsset == null)
        {
            encodingPackage = EncodingPackage.CreateAsIsEncodingPackage(assetPath);
        }
        else
        {
            // This sets InputFileLocation on the live asset's package before cloning, so both the
            // original and the clone point at the source asset's working file.
            asset.EncodingPackage.InputFileLocation = sourceAsset.WorkingFilename;
            encodingPackage = (IEncodingPackage)((IDeepCloneable)asset.EncodingPackage).DeepClone();
        }

        var owner = MainForm;
        var editResult = Wrapper.Edit(
            customName,
            assetPath,
            encodingPackage,
            new VideoChanger(ConvertVideoForEditing),
            owner,
            Project.Languages.PrimaryLanguage,
            Project.Languages.DisplayLanguage);

        // Failure or cancel returns before any undo group is opened, so the project stays
        // untouched.
        if (!editResult.Success)
        {
            return;
        }

        // The using declaration keeps the group open until the method returns, so the asset swap
        // is recorded as one undoable step.
        using var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.EditVideo);
        UpdateVideoAsset(video, editResult, undoGroup, UpdateOperation.Edit, owner);
    }

    /// <summary>
    /// Adapts an IVideoShape for the private overload; a null shape becomes a null IEditableVideo.
    /// </summary>
    internal static void ReplaceVideoAsset(IVideoShape video, VideoResult videoResult, IUndoGroup undoGroup, VideoImportSource importSource = VideoImportSource.RibbonCommand)
    {
        ReplaceVideoAsset(VideoShim.From(video), videoResult, undoGroup, importSource);
    }

    private static void ReplaceVideoAsset(IEditableVideo video, VideoResult videoResult, IUndoGroup undoGroup, VideoImportSource importSource = VideoImportSource.RibbonCommand)
    {
        // A ready asset is used directly with no source asset. Otherwise a non-empty file path is
        // imported. If neither is present, nothing happens.
        if (videoResult.Asset is IVideoAsset videoAsset)
        {
            ConfigureNewVideoAsset(videoAsset as IMutableVideoAsset, null, videoResult.DisplayName, UpdateOperation.Replace, compressedOnInsert: true);
            FinishUpdateVideoAsset(video, videoAsset, null, videoAsset.WorkingFilename, undoGroup);
        }
        else if (!string.IsNullOrEmpty(videoResult.VideoFilePath))
        {
            UpdateVideoAsset(video, videoResult.VideoFilePath, videoResult.DisplayName, undoGroup, UpdateOperation.Replace, importSource);
        }
    }

    private static void UpdateVideoAsset(IEditableVideo video, string sourceFilePath, string customName, IUndoGroup undoGroup, UpdateOperation operation, VideoImportSource importSource = VideoImportSource.RibbonCommand)
    {
        var import = VideoImporter.Import(
            sourceFilePath,
            importSource: importSource);

        if (!import.Success)
        {
            return;
        }

        // This cast throws if the existing asset is not an IMutableVideoAsset. A null asset skips
        // carrying over the encoding package.
        var oldVideoAsset = (IMutableVideoAsset)video.Asset;
        if (oldVideoAsset != null)
        {
            import.Video.EncodingPackage = (oldVideoAsset.EncodingPackage ?? EncodingPackage.CreateAsIsEncodingPackage(video.Asset.WorkingFilename));
        }

        var newVideoAsset = Project.Assets.CreateVideoAsset(import.Video, mutableVideoAsset =>
        {
            ConfigureNewVideoAsset(mutableVideoAsset, null, customName, operation, import.Video.CompressedOnInsert);
        });

        // A new asset with a file extension is treated as local. The formatter's current video is
        // switched to Local and its embed code is cleared; this acts on FormatterContext.Video,
        // not on the video parameter.
        if (!string.IsNullOrWhiteSpace(newVideoAsset.AssetFileExtension))
        {
            var videoSource = FormatterContext.Video;
            videoSource.VideoSourceType = VideoSourceType.Local;
            videoSource.EmbedCode = string.Empty;
        }

        FinishUpdateVideoAsset(video, newVideoAsset, null, import.Video.OutputFilePath, undoGroup);
    }

    /// <summary>
    /// CompressedOnInsert is true when the editor's input file differs from the source file. An EVO
    /// output format gives EncodedEvolveVideo and any other format gives EncodedVideo. The
    /// package's input is repointed to the source asset's working file.
    /// </summary>
    private static void UpdateVideoAsset(IEditableVideo video, Wrapper.EditVideoResult editResult, IUndoGroup undoGroup, UpdateOperation operation, IWin32Window owner)
    {
        var sourceFilePath = editResult.SourceFilePath;
        var inputFilePath = editResult.InputFilePath;
        var outputFilePath = editResult.OutputFilePath;
        var encodingPackage = (IEncodingPackage)editResult.EncodingPackage;
        var sourceAsset = GetSourceAsset(video, sourceFilePath, inputFilePath);
        encodingPackage.InputFileLocation = sourceAsset.WorkingFilename;
        var importVideo = new VideoImportAsset
        {
            AssetType = editResult.VideoEncodingFormat == ExportVideoFormat.EVO ? AssetType.EncodedEvolveVideo : AssetType.EncodedVideo,
            CompressedOnInsert = sourceFilePath != inputFilePath,
            EncodingPackage = encodingPackage,
            InputFilePath = sourceFilePath,
            OutputFilePath = outputFilePath,
        };

        var newVideoAsset = Project.Assets.CreateVideoAsset(importVideo, mutableVideoAsset =>
        {
            ConfigureNewVideoAsset(mutableVideoAsset, sourceAsset, null, operation, importVideo.CompressedOnInsert);
        });

        FinishUpdateVideoAsset(video, newVideoAsset, sourceAsset, outputFilePath, undoGroup);
    }

    /// <summary>
    /// UserState is set to Project.Size for both operations. For Replace, a non-empty custom name
    /// keeps its stem and takes the new extension, so "Intro.avi" with extension ".mp4" becomes
    /// "Intro.mp4". For Edit, properties are copied from the source asset when there is one, and
    /// DateEdited and DateModified receive one shared timestamp.
    /// </summary>
    private static void ConfigureNewVideoAsset(IMutableVideoAsset newVideoAsset, IAsset sourceAsset, string customName, UpdateOperation operation, bool compressedOnInsert = true)
    {
        newVideoAsset.UserState = Project.Size;
        newVideoAsset.CompressedOnInsert = compressedOnInsert;
        if (operation == UpdateOperation.Replace)
        {
            if (!string.IsNullOrEmpty(customName))
            {
                newVideoAsset.DisplayName = Path.ChangeExtension(customName, newVideoAsset.AssetFileExtension);
            }
        }
        else if (operation == UpdateOperation.Edit)
        {
            if (sourceAsset != null)
            {
                newVideoAsset.CopyPropertiesFrom(sourceAsset);
            }
            newVideoAsset.DateEdited = (newVideoAsset.DateModified = DateTime.Now);
        }
    }

    private static void FinishUpdateVideoAsset(IEditableVideo video, IAsset newVideoAsset, IAsset sourceAsset, string outputFilePath, IUndoGroup undoGroup)
    {
        // The shape is added to the undo group before UpdateAssets changes it.
        undoGroup.Add(video);
        video.UpdateAssets(newVideoAsset, sourceAsset, outputFilePath);
    }

    protected override void OnUpdate()
    {
        Visible = true;
        // The command is always visible; only its enabled state depends on the selection.
        Enabled = CanEditVideo();
    }

    private static bool CanEditVideo()
    {
        // Requires exactly one selected shape, so a multi-selection that includes a video is
        // disabled.
        return
            Project != null &&
            ProjectProvider.CurrentSlide != null &&
            FormatterContext.Shapes.Count == 1 &&
            CanEditVideo(VideoShim.From(FormatterContext.Video));
    }

    public static bool CanEditVideo(IEditableVideo editableVideo)
    {
        // Imported videos always qualify; others need an asset whose type
        // VideoAsset.IsNativeVideoAssetType accepts.
        return
            editableVideo != null &&
            (editableVideo.IsImported || (editableVideo.HasAsset && VideoAsset.IsNativeVideoAssetType(editableVideo.Asset.AssetType)));
    }

    /// <summary>
    /// Adapts an IVideoShape to IEditableVideo, forwarding reads and writes to the wrapped shape.
    /// </summary>
    private sealed class VideoShim : IEditableVideo
    {
        private readonly IVideoShape video;

        public bool IsImported => video.IsImported;

        public bool HasAsset => video.HasAsset;

        public IAsset Asset => video.Asset;

        public IAsset SourceAsset => video.SourceAsset;

        private VideoShim(IVideoShape video)
        {
            this.video = video;
        }

        public void UpdateAssets(IAsset newVideoAsset, IAsset sourceAsset, string outputFilePath)
        {
            // Either branch leaves SourceAsset equal to the argument. In the Replace paths
            // sourceAsset is null, so any existing source asset is cleared.
            if (video.SourceAsset == null || !ReferenceEquals(video.SourceAsset, sourceAsset))
            {
                video.SourceAsset = sourceAsset;
            }
            video.Asset = newVideoAsset;
            // Timing and location are recomputed from the output file only after the new asset is
            // assigned.
            video.UpdateTimingAndLocationForNewAssetWithFileName(outputFilePath);
        }

        public static IEditableVideo From(IVideoShape video)
        {
            return video != null ? new VideoShim(video) : null;
        }
    }

    public interface IEditableVideo
    {
        bool IsImported { get; }
        bool HasAsset { get; }
        IAsset Asset { get; }
        IAsset SourceAsset { get; }
        void UpdateAssets(IAsset newVideoAsset, IAsset sourceAsset, string outputFilePath);
    }

    /// <summary>
    /// Replace applies a custom display name; Edit copies source properties and stamps edit dates.
    /// </summary>
    private enum UpdateOperation
    {
        Replace,
        Edit
    }
}
