using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video;
using Zaldaren.Doubles.IO;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Serilog;
using Zaldaren.Video.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.VisualStyles;

using Message = Zaldaren.Design.AssetMessages.NewCaptionableAssetsImported;
using MessageSource = Zaldaren.Design.AssetMessages.NewCaptionableAssetsImportedSource;

namespace Zaldaren.Design.Commands.Ribbon
{
    using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

    ///<summary>
    /// RibbonMovieFromFileCommand
    ///</summary>
    public class RibbonMovieFromFileCommand : BaseCommand, IShapeAddCommand, IInsertVideoCommand
    {
        /// <summary>
        /// The command name.
        /// </summary>
        public const string CommandName = "RibbonMovieFromFile";

        #region Class Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonMovieFromFileCommand"/> class.
        /// </summary>
        protected RibbonMovieFromFileCommand()
        {
            // Subscribes to view, project and slide changes so OnUpdate re-evaluates whether a
            // slide is being edited.
            Image = StockResources.GetSharedImage(StockImages.ImageFileName);
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.VideoFromFileDotDotDot; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value></value>
        public override string ToolTipTitle
        {
            get { return Zaldaren.Resources.Properties.Resources.InsertMovieFromFileToolTip; }
        }

        /// <summary>
        /// Gets the name of the transaction.
        /// </summary>
        protected virtual string TransactionName
        {
            get { return Properties.Resources.VideoFromFile; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens a file dialog to browse and select movie files.
        /// </summary>
        /// <param name="files">When this method returns true, contains the selected file paths; otherwise, left unchanged.</param>
        /// <param name="multiSelect">true to allow the user to select multiple files; otherwise, false.</param>
        /// <param name="parentWindow"></param>
        /// <returns>true if the user selects one or more valid movie files; otherwise, false.</returns>
        public static bool Browse(ref string[] files, bool multiSelect = true, IWin32Window parentWindow = null)
        {
            // The filter excludes Flash; the dialog starts in the last folder a video was picked
            // from and is disposed when browsing ends.
            using (var openFileDialog = new OpenFileDialog
            {
                Title = Properties.Resources.InsertVideo,
                Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieOpenFilterWithoutFlash,
                InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieDirectory,
                FilterIndex = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieOpenFilterDefaultIndex,
                Multiselect = multiSelect
            })
            {
                try
                {
                    // Any result other than OK falls through and returns false, leaving files
                    // unchanged.
                    if (Dialog.ShowDialog(openFileDialog, parentWindow) == DialogResult.OK)
                    {
                        string[] selectedFiles = openFileDialog.FileNames;

                        // Validate all selected files
                        if (!selectedFiles.All(IsValidMovie))
                        {
                            return false;
                        }

                        files = selectedFiles;
                        // Remembers the folder of the first selected file so the next browse opens
                        // there.
                        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieDirectory = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                        return files.Length > 0;
                    }
                }
                finally
                {
                    // Runs whether the dialog was accepted, cancelled or threw, so the stage does
                    // not keep a stale mouse-down from the click that opened it.
                    Stage?.PeekMouseUp();
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance [can import movie] the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>true if this instance [can import movie] the specified file name; otherwise, false.</returns>
        public static bool CanImportMovie(string fileName)
        {
            return CanImportMovie(AssetTypeCalculator.ExtractAssetType(fileName));
        }

        /// <summary>
        /// Determines whether this instance [can import movie] the specified file name.
        /// </summary>
        /// <param name="assetType">Type of the asset.</param>
        /// <returns>true if this instance [can import movie] the specified file name; otherwise, false.</returns>
        public static bool CanImportMovie(AssetType assetType)
        {
            // Other and Unsupported are rejected before the movie check, so only recognised movie
            // types pass.
            if (assetType is AssetType.Other or AssetType.Unsupported)
                return false;

           return AssetTypeCalculator.IsMovie(assetType);
        }

        /// <summary>
        /// Determines whether the specified file name is a valid movie.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>true if the specified file name is a valid movie ; otherwise, false.</returns>
        public static bool IsValidMovie(string fileName)
        {
            // Unsupported types are warned about here, so callers only need the boolean.
            if (!CanImportMovie(fileName))
            {
                Assets.WarnUnsupportedMovie(fileName);
                return false;
            }

            try
            {
                // Only .mp4 files are probed for content; other accepted extensions pass on type
                // alone.
                if (Path.GetExtension(fileName).ToLowerInvariant() == ".mp4")
                {
                    // Disposed at the end of the block so the probe releases the file.
                    using var flvInfo = new FlvInfo(fileName);
                    switch (flvInfo.Result)
                    {
                        case FlvInfoResult.FileOpenInAnotherProcess:
                            MessageBoxEx.ShowError(string.Format(Zaldaren.Resources.Properties.Resources.FileInUse, Path.GetFileName(fileName)));
                            return false;

                        case FlvInfoResult.Failure:
                            Assets.WarnUnsupportedMovie(fileName);
                            return false;
                        default:
                            // A probe that succeeds but reports no frame size is treated as not a
                            // movie.
                            if (flvInfo.Size.IsEmpty)
                            {
                                Assets.WarnUnsupportedMovie(fileName);
                                return false;
                            }

                            break;
                    }
                }
            }
            catch
            {
                Assets.WarnUnsupportedMovie(fileName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the single movie clip.
        /// </summary>
        /// <returns></returns>
        public IVideoShape AddMovieClip()
        {
            // Stays null if there is no current slide or the dialog is cancelled; AddMovieClips is
            // then skipped.
            string[] files = null;
            IList<IVideoShape> videoShapes = null;

            if (ProjectProvider.CurrentSlide != null && Browse(ref files, AllowMultiSelect))
                videoShapes = AddMovieClips(files);

            // Returns only the first shape even when several files were inserted; null when none
            // were added.
            return videoShapes is { Count: > 0 } ? videoShapes[0] : null;
        }

        /// <summary>
        /// Adds the movie clips.
        /// </summary>
        /// <param name="placeHolder">The place holder.</param>
        /// <param name="importSource">The import source.</param>
        /// <returns></returns>
        public IList<IVideoShape> AddMovieClips(IPlaceholder placeHolder = null, VideoImportSource importSource = VideoImportSource.Undefined)
        {
            string[] files = null;

            // Multi-select is always off on this path, unlike AddMovieClip, which uses
            // AllowMultiSelect.
            if (ProjectProvider.CurrentSlide != null && Browse(ref files, false))
                return AddMovieClips(placeHolder, importSource, files);

            // An empty read-only list rather than null, so callers can check Count directly.
            return new List<IVideoShape>().AsReadOnly();
        }

        /// <summary>
        /// Adds the movie clips.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="importSource">The import source.</param>
        /// <returns></returns>
        public IList<IVideoShape> AddMovieClips(string[] files, VideoImportSource importSource = VideoImportSource.Undefined)
        {
            return AddMovieClips(null, importSource, files);
        }

        /// <summary>
        /// Adds the movie clips.
        /// </summary>
        /// <param name="placeHolder">The place holder.</param>
        /// <param name="importSource">The import source.</param>
        /// <param name="files">The files.</param>
        /// <returns></returns>
        public IList<IVideoShape> AddMovieClips(IPlaceholder placeHolder, VideoImportSource importSource = VideoImportSource.Undefined, params string[] files)
        {
            // Also returns empty when there is no current slide, since the undo snapshot below
            // needs one.
            if (ProjectProvider.CurrentSlideBase == null || files.Length == 0)
                return new List<IVideoShape>().AsReadOnly();

            // All files go into one undo group, so a single undo removes every inserted video.
            using (var undoManager = UndoManager.BeginUndoGrouping(TransactionName))
            {
                // Snapshots the shape collection before any shape is added so undo can restore it.
                undoManager.Add(ProjectProvider.CurrentSlide.ActiveShapeManager.Shapes);

                // Each AddVideo opens its own nested undo grouping; files that are missing or fail
                // import produce null and are dropped.
                var videoShapes = files.Select(file => AddVideo(null, file, placeHolder, null, importSource))
                    .Where(v => v != null)
                    .ToList()
                    .AsReadOnly();

                var newAssets = videoShapes.Select(v => v.Asset as IMediaAsset).ToList();
                // NewCaptionableAssetsImported
                ApplicationDispatcher.Messages.Dispatch(new Message(newAssets.ToArray(), false, MessageSource.Other));
                
                DispatchAiAltTextSuggestions(newAssets.OfType<IAsset>().ToList());
                return videoShapes;
            }
        }

        /// <summary>
        /// Gets a value indicating multi select
        /// </summary>
        /// <value><c>true</c> if [allow multi select]; otherwise, <c>false</c>.</value>

        protected virtual bool AllowMultiSelect => true;

        /// <summary>
        /// Adds the videos from file paths without inserting them into the slide.
        /// Used by the ribbon split button to register assets in the project.
        /// </summary>
        /// <param name="files">The paths to the video files to add as assets.</param>
        /// <returns>The list of added video assets.</returns>
        public IList<IVideoAsset> AddVideoAssets(params string[] files)
        {
            // Pairs each path with a null custom name and tags the import as RibbonInsert.
            return AddVideoAssets(files.Select(f => (f, (string)null)).ToArray(), VideoImportSource.RibbonInsert);
        }

        /// <summary>
        /// Adds video assets from file/custom-name pairs without inserting them into the slide.
        /// Used by the ribbon split button to register assets with pre-assigned custom names.
        /// </summary>
        /// <param name="files">Pairs of (file path, nullable custom name) to add as assets.</param>
        /// <param name="importSource">The source of the video import.</param>
        /// <param name="raiseNewCaptionableAssetsImported">Whether to raise the NewCaptionableAssetsImported event.</param>
        /// <param name="warnIfInvalid">Whether to warn the user if a video is invalid and cannot be imported.</param>
        /// <returns>The list of added video assets.</returns>
        public IList<IVideoAsset> AddVideoAssets((string FilePath, string CustomName)[] files, VideoImportSource importSource = VideoImportSource.Undefined, bool raiseNewCaptionableAssetsImported = true, bool warnIfInvalid = true)
        {
            // Null or empty input returns a new mutable empty list and dispatches no messages.
            if (files == null || files.Length == 0)
                return new List<IVideoAsset>();

            IList<IVideoAsset> addedAssets;
            using (new WaitCursor())
            {
                // Files are imported in reverse order, so the returned list is also reversed
                // relative to the input; failed imports are dropped.
                addedAssets = files.Reverse().Select(file => VideoImporter.AddVideoAssetCore(null, file.FilePath, file.CustomName, importSource, warnIfInvalid)).Where(videoAsset => videoAsset != null).ToList();
            }

            if (raiseNewCaptionableAssetsImported)
            {
                ApplicationDispatcher.Messages.Dispatch(new Message(addedAssets.Cast<IMediaAsset>().ToArray(), false, MessageSource.Other));
            }

            // Sent regardless of raiseNewCaptionableAssetsImported; an empty list sends nothing.
            DispatchAiAltTextSuggestions(addedAssets.OfType<IAsset>().ToList());
            return addedAssets;
        }

        /// <summary>
        /// Inserts a video asset onto the given slide using default video properties.
        /// Used by the ribbon split button to add an existing asset from the gallery.
        /// </summary>
        /// <param name="asset">The video asset to insert.</param>
        /// <param name="slide">The target slide to insert the video onto.</param>
        /// <returns>The newly created video shape.</returns>
        public IVideoShape AddVideoToSlide(IVideoAsset asset, ISlideBase slide)
        {
            return AddVideoCore(asset, null, slide);
        }

        /// <summary>
        /// Adds a video shape from a drag-drop operation, returning the shape without
        /// updating the currently selected shape.
        /// </summary>
        /// <param name="file">The video file path.</param>
        /// <returns>The newly created video shape, or null if creation failed.</returns>
        public IVideoShape AddVideoShapeFromDragDrop(string file)
        {
            // Goes through AddVideo, so the file must exist and the insertion is undoable.
            var shape = AddVideo(null, file, null, null, VideoImportSource.RibbonInsert);
            if (shape != null)
            {
                UpdateEditingContext();
            }

            return shape;
        }

        /// <summary>
        /// The shape is placed on the given slide, or inside the placeholder when one is supplied.
        /// </summary>
        protected virtual IVideoShape AddVideo(IVideoAsset asset, ISlideBase slide, string fileName, bool showControls,
            bool mute, int volume, BrowserControls browserControls,
            PlayMovie playMovie, VideoDisplayMode videoDisplayMode,
            IPlaceholder placeHolder = null,
            IAsset closedCaptionsAsset = null)
        {
            // A null slide falls back to the current slide.
            if (slide == null)
                slide = ProjectProvider.CurrentSlideBase;

            var movieClip = placeHolder == null
                ? ShapeFactory.CreateShape<IVideoShape>(shape => shape.Initialize(slide, asset))
                : ShapeFactory.CreateShape<IVideoShape>(shape => shape.Initialize(placeHolder, asset));

            if (movieClip == null)
                return null;

            // Initialize runs before the individual properties are set, so those assignments take
            // effect after it.
            movieClip.Initialize(fileName, videoDisplayMode, true);
            movieClip.Mode = VideoMode.Video;
            movieClip.ShowControls = showControls;
            movieClip.Mute = mute;
            movieClip.Volume = volume;
            movieClip.BrowserControls = browserControls;
            movieClip.VideoDisplayMode = videoDisplayMode;

            // Default to 3 seconds for thumbnails
            if (videoDisplayMode == VideoDisplayMode.InNewBrowserWindow)
            {
                // Duration is in milliseconds: 3000 is 3 seconds.
                movieClip.Duration = 3000;
                movieClip.ShowUntilEnd = true;
            }

            if (closedCaptionsAsset != null)
                ((IClosedCaptionedVideo)movieClip).ClosedCaptionsAsset = closedCaptionsAsset;

            movieClip.Play = playMovie;

            if (placeHolder == null)
            {
                // Free-standing videos go on top of the z-order and are centred on the slide;
                // placeholder videos are centred on the placeholder location instead.
                movieClip.BringToFront();
                movieClip.Center();
            }
            else
                movieClip.Center(placeHolder.Location, false);

            return movieClip;
        }

        /// <summary>
        /// Adds the video.
        /// </summary>
        /// <param name="inputPackage">The video package to use if exists.</param>
        /// <param name="inputFile">The input file.</param>
        /// <param name="placeHolder">The place holder.</param>
        /// <param name="customName">ProjectAsset Name override used for Asset collection key</param>
        /// <param name="importSource">The import source.</param>
        /// <returns></returns>
        public IVideoShape AddVideo(IEncodingPackage inputPackage, string inputFile, IPlaceholder placeHolder = null, string customName = null, VideoImportSource importSource = VideoImportSource.Undefined)
        {
            // An explicit file path wins; otherwise the package location is used, so inputPackage
            // must not be null when inputFile is empty.
            string file = !string.IsNullOrEmpty(inputFile) ? inputFile : inputPackage.InputFileLocation;
            // Missing files return null silently, with no warning and no undo group.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return null;
            }

            using (var undoManager = UndoManager.BeginUndoGrouping(TransactionName))
            {
                undoManager.Add(ProjectProvider.CurrentSlide.ActiveShapeManager.Shapes);
                return AddVideoCore(inputPackage, placeHolder, file, customName, importSource);
            }
        }

        /// <summary>
        /// Dispatches detection and optional AI suggestions for media assets that need alt text.
        /// </summary>
        /// <param name="assets">The media assets that were just added.</param>
        private static void DispatchAiAltTextSuggestions(List<IAsset> assets)
        {
            // Skips dispatching a message with nothing to process.
            if (assets.Count == 0)
            {
                return;
            }

            ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.AssetMessages.AssetsRequiringAltTextAdded(assets, nameof(RibbonMovieFromFileCommand)));
        }

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">An array of values.</param>
        protected override void OnExecute(params object[] values)
        {
            IPlaceholder placeHolder = null;
            // An optional first argument supplies the target placeholder; values of other types
            // are ignored.
            if (!IsNullOrEmpty(values))
                placeHolder = values[0] as IPlaceholder;

            // Captured before inserting, since adding shapes may change the selection; new shapes
            // are grouped relative to this shape.
            var highestShape = ProjectProvider.CurrentSlideBase?.HighestSelectedShape;

            var shapes = AddVideo(placeHolder, VideoImportSource.RibbonInsert);
            if (shapes != null)
            {
                ProjectProvider.CurrentSlideBase?.AddShapesToGroup([.. shapes.Cast<IShape>()], highestShape);
            }
        }

        /// <summary>
        /// Adds the video.
        /// </summary>
        /// <param name="placeHolder">The place holder.</param>
        /// <param name="importSource">The import source.</param>
        /// <returns></returns>
        protected virtual IList<IVideoShape> AddVideo(IPlaceholder placeHolder = null, VideoImportSource importSource = VideoImportSource.Undefined)
        {
            var videoShapes = AddMovieClips(placeHolder, importSource);
            if (videoShapes is { Count: > 0 })
                UpdateEditingContext();

            return videoShapes;
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            // Visible is always true; only Enabled depends on editing a slide.
            Enabled = EditingSlide;
            Visible = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the movie clip core.
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <param name="placeHolder">The place holder.</param>
        /// <param name="slide">The target slide. When null, defaults to the current slide.</param>
        /// <returns></returns>
        private IVideoShape AddVideoCore(IVideoAsset asset, IPlaceholder placeHolder, ISlideBase slide = null)
        {
            // Caption lookup uses the original file name when known, so captions beside the source
            // file are found rather than beside the working copy.
            string file = asset.OriginalFilename ?? asset.ExportFileName;

            var closedCaptionsFileService = new ClosedCaptionsFileService(Project, new PathWrapper(), new FileSystemWrapper());

            var closedCaptionsAsset = closedCaptionsFileService.GetMatchingClosedCaptionsFileAsset(file);

            // Default settings: controls hidden, not muted, volume 50, play on load, standard
            // display.
            return AddVideo(
                asset,
                slide,
                asset.WorkingFilename,
                false,
                false,
                50,
                BrowserControls.NoControls,
                PlayMovie.Automatically,
                VideoDisplayMode.InSlide,
                placeHolder,
                closedCaptionsAsset
            );
        }

        /// <summary>
        /// Adds the movie clip core.
        /// </summary>
        /// <param name="inputPackage">The input package.</param>
        /// <param name="placeHolder">The place holder.</param>
        /// <param name="file">The file.</param>
        /// <param name="customName">The custom name for the video asset.</param>
        /// <param name="importSource">The import source.</param>
        /// <returns></returns>
        private IVideoShape AddVideoCore(IEncodingPackage inputPackage, IPlaceholder placeHolder, string file, string customName = null, VideoImportSource importSource = VideoImportSource.Undefined)
        {
            // A null asset means the import failed; the importer handles any warning.
            var asset = VideoImporter.AddVideoAssetCore(inputPackage, file, customName, importSource);
            if (asset == null)
            {
                return null;
            }

            return AddVideoCore(asset, placeHolder);
        }

        #endregion

        #region IShapeAddCommand Members

        /// <summary>
        /// Executes the command.
        /// </summary>
        IList<IShape> IShapeAddCommand.Add()
        {
            // Goes through the overridable AddVideo, so a subclass's browse and insert behaviour
            // applies.
            var result = AddVideo();
            if (result != null)
            {
                // Copies into a List of IShape because IList of IVideoShape is not assignable to
                // IList of IShape.
                var list = new List<IShape>(result.Count);

                for (int i = 0; i < result.Count; i++)
                {
                    list.Add(result[i]);
                }

                return list;
            }

            return null;
        }

        #endregion

        #region IInsertVideoCommand Members

        /// <summary>
        /// Inserts a local copy of a video into the current slide.
        /// Does not trigger the drag-and-drop placement experience.
        /// </summary>
        IVideoShape IInsertVideoCommand.InsertIntoCurrentSlide(
            string videoFilePath,
            Uri downloadUri,
            string displayName,
            VideoImportSource importSource)
        {
            // No undo grouping or file-existence check here, unlike the public AddVideo.
            var movieClip = AddVideoCore(null, null, videoFilePath, displayName, importSource);

            // For downloaded videos the asset records the download address as its original name
            // and source instead of the local temp path.
            if (movieClip?.Asset is IMutableAsset mutableAsset && downloadUri != null)
            {
                mutableAsset.OriginalFilename = downloadUri.OriginalString;
                mutableAsset.Source = mutableAsset.OriginalFilename;
            }

            return movieClip;
        }

        /// <summary>
        /// Inserts a local copy of a video directly into the specified slide placeholder.
        /// Bypasses drag-and-drop placement and inserts into the correct placeholder context.
        /// </summary>
        void IInsertVideoCommand.InsertIntoPlaceholder(
            IPlaceholder placeholder,
            string videoFilePath,
            string displayName,
            VideoImportSource importSource)
        {
            // Routed through AddMovieClips so the insertion is undoable and caption and alt-text
            // messages are sent.
            AddMovieClips(placeholder, importSource, new[] { videoFilePath });
            UpdateEditingContext();
        }

        #endregion

        #region Methods

        protected static void UpdateEditingContext()
        {
            // Refreshes the editing context, including zoom, only while the slide view is shown.
            if (SlideView != null && SlideView.Visible)
                (SlideView.ParentForm as Windows.Forms.Forms.MainFormBase)?.UpdateEditingContext(true);
        }

        #endregion
    }
}
