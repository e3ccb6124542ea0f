#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using static Zaldaren.Design.Shape.Messages;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Video;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Design.Video.Publish.Hls;
using Zaldaren.Design.Video.VideoInitializationInfo;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Licensing;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Video.Encoder;
using Zaldaren.Web;
using Zaldaren.Wpf;
using Zaldaren.Windows.Forms;
using ABoolean = Zaldaren.DataModel.SimpleTypes.BooleanValue;
using AGuid = Zaldaren.DataModel.SimpleTypes.GuidValue;
using AInt32 = Zaldaren.DataModel.SimpleTypes.Int32Value;
using AString = Zaldaren.DataModel.SimpleTypes.StringValue;

#endregion
#region

using System.Xml.Linq;

#endregion

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    using Action = Zaldaren.Design.Triggers.Action;
    using Resources = Zaldaren.Design.Properties.Resources;
    using FlvCodec = Zaldaren.DataModel.Enums.FlvCodec;

    [Serializable]
    public abstract class Video<TModel> : Control<TModel>,
                                          IVideoShape
        where TModel : VideoShapeModel, new()
        {
        #region Constants

        public const string YoutubeEmbedTemplate =
            @"<iframe width=""{0}"" height=""{1}"" src=""https://www.youtube.com/embed/{2}"" frameborder=""0"" allowfullscreen></iframe>";

        #endregion
        
        protected IVideoAsset _videoasset;
        private bool _previewing;
        private WebBrowserRenderer browser;
        private AssetReference thumbnailAssetReference;
        private IAssetReference originalThumbnailAssetReference;
        private bool eventsConfigured;
        private FlvInfo thumbinfo;
        private IAsset closedCaptionsAsset;
        public object ThumbnailLocker = new object();
        private string thumbfile = string.Empty;

        private readonly IVideoPublisher videoPublisher = Instances.VideoPublisher;

        private readonly IVideoAnalyticsTracker videoAnalyticsTracker = Instances.VideoAnalyticsTracker;

        #region Constructors

        protected Video(TModel model) : base(model)
            {
            }

        protected Video(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }

        #endregion

        #region Properties

        /// <summary>
        /// Imported means the media's source path differs from its original file name.
        /// </summary>
        public bool IsImported => Asset != null && !string.IsNullOrEmpty(Asset.Source) &&
                                  Asset.Source != Asset.OriginalFilename;

        public virtual bool PaintFrame => false;

        public override bool ShowUICues => true;

        public override bool SupportsStates => false;

        public override bool SupportsEntranceAnimation => !IsWebObject;

        public override bool SupportsExitAnimation => !IsWebObject;

        public override bool SupportsEmphasisAnimation => !IsWebObject;

        public override bool SupportsMotionPathAnimation => true;

        public override bool CanChangeShapeType => false;
        public override bool CanFormatText => false;
        public override bool CanFlip => false;

        public override IEnumerable<string> AiSubInputText => ClosedCaptionsAssetHelper.GetCaptionStrings(ClosedCaptionsAsset);

        public override AiSubInputType AiSubInputType => AiSubInputType.ClosedCaptions;
        public virtual bool SupportsVideoDisplayOptions => true;

        public override bool SupportsEffect(VisualEffect effect)
            {
            return false;
            }

        public override Size DefaultSize
            {
            get { return new Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight); }
            }

        // ReSharper disable once MemberCanBeMadeStatic.Global
        public override bool DrawAppearance => true;


        // ReSharper disable once MemberCanBeMadeStatic.Global
        public override bool DrawText => false;

        protected override Type LayerType => typeof(VideoLayer);

        /// <summary>
        /// The alignment box is one unit taller than the drawn video, plus 30 units when the
        /// control bar is shown underneath. The setter removes the same amounts, so reading and
        /// then writing the value round-trips. A 100-high video with controls aligns as 131 high.
        /// </summary>
        public override RectangleF LocationToAlign
            {
            get
                {
                var r = Location;
                r.Height += 1f;
                if (ShowControls)
                    {
                    r.Height += 30;
                    }
                return r;
                }
            set
                {
                var r = value;
                r.Height -= 1f;
                if (ShowControls)
                    {
                    r.Height -= 30;
                    }
                Location = r;
                }
            }

        public override bool CanCopy => true;

        public FlvCodec Codec
            {
            get { return Model.Codec; }
            set { Model.Codec = value; }
            }

        public override string PluralTriggerDescription => Resources.TheVideos;

        protected override string DefaultTypeName => DefaultName;

        protected override string DefaultName
            {
            get
                {
                switch (VideoSourceType)
                    {
                    case VideoSourceType.EmbeddedOrLocal:
                        return Resources.VideoSourceTypeOnlineDefaultName;
                    case VideoSourceType.Screenr:
                        return Resources.VideoSourceTypeScreenrDefaultName;
                    case VideoSourceType.Youtube:
                        return Resources.VideoSourceTypeYouTubeDefaultName;
                    default:
                        return Resources.VideoSourceTypeDefaultName;
                    }
                }
            }

        #endregion

        #region Event registration/unregistration

        /// <summary>
        /// Media-complete events are offered only for real playable video, not for web objects or
        /// plain SWF.
        /// </summary>
        public override bool SupportsEvent(string eventId)
            {
            if (IsWebObject || IsSwf)
                {
                return base.SupportsEvent(eventId);
                }
            if (string.Compare(eventId, "OnMediaComplete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                return true;
                }
            return base.SupportsEvent(eventId);
            }

        /// <summary>
        /// Web objects cannot be driven by play, pause or stop actions.
        /// </summary>
        public override bool SupportsAction(Action action)
            {
            if (IsWebObject)
                {
                if (action == Action.playMedia || action == Action.pauseMedia || action == Action.stopMedia)
                    {
                    return false;
                    }
                }
            return base.SupportsAction(action);
            }

        #endregion

        #region Overrides

        /// <summary>
        /// The name comes from the custom name first, then the imported file name. YouTube and
        /// Screenr videos with a stored name get a prefixed form. After that comes the original
        /// file name, and last the base name.
        /// </summary>
        public override string Name
            {
            get
                {
                if (!string.IsNullOrEmpty(CustomName))
                    {
                    return CustomName;
                    }
                var asset = Asset;
                if (IsImported)
                    {
                    return Path.GetFileName(asset.Source);
                    }
                if (!string.IsNullOrEmpty(Model.Name))
                    {
                    switch (VideoSourceType)
                        {
                        case VideoSourceType.EmbeddedOrLocal:
                            break;
                        case VideoSourceType.Screenr:
                            return string.Format(Resources.VideoSourceScreenrX, base.Name);
                        case VideoSourceType.Youtube:
                            return string.Format(Resources.VideoSourceYouTubeX, base.Name);
                        }
                    }
                if (asset != null && !String.IsNullOrEmpty(asset.OriginalFilename))
                    {
                    return Path.GetFileName(asset.OriginalFilename);
                    }
                return base.Name;
                }
            set
                {
                base.Name = value;
                }
            }

        #endregion


        #region Play

        /// <summary>
        /// A video opened in a new browser window always plays on click, whatever is stored.
        /// </summary>
        public PlayMovie Play
            {
            get
                {
                if (VideoDisplayMode == VideoDisplayMode.NewBrowserWindow)
                    {
                    return PlayMovie.OnClick;
                    }
                return Model.Play;
                }
            set
                {
                if (Model.Play != value)
                    {
                    this.RegisterUndo(oldValue =>
                        {
                        Model.Play = oldValue;
                        this.MakeDirty(true);
                        }, () => Model.Play.Value, value, Resources.AnimationSchemeTransactionName);
                    }
                }
            }

        #endregion

        #region Volume

        /// <summary>
        /// Mute reports a volume of 0 without changing the stored level. VolumeLevel gives the
        /// stored value.
        /// </summary>
        public int Volume
            {
            get
                {
                if (Model.Mute)
                    {
                    return 0;
                    }
                return Model.Volume;
                }
            set
                {
                if (Model.Volume != value)
                    {
                    this.RegisterUndo(oldValue =>
                        {
                        Model.Volume = oldValue;
                        this.MakeDirty();
                        }, () => Model.Volume.Value, value, Resources.VolumeChangeTransactionName);
                    }
                }
            }

        public int VolumeLevel
            {
            get
                {
                return Model.Volume;
                }
            }

        #endregion

        #region Mute

        public bool Mute
            {
            get
                {
                return Model.Mute;
                }
            set
                {
                if (Model.Mute != value)
                    {
                    this.RegisterUndo(Resources.MuteTransactionName);
                    Model.Mute = value;
                    MakeDirty();
                    }
                }
            }

        #endregion

        #region Show Controls

        public bool ShowControls
            {
            get
                {
                return Model.ShowControls;
                }
            set
                {
                if (Model.ShowControls == value)
                    {
                    return;
                    }
                this.RegisterUndo(Resources.ShowControlsTransactionName);
                Model.ShowControls = value;
                MakeDirty(true);
                }
            }

        #endregion

        #region Control Theme

        public string ControlTheme
            {
            get
                {
                return Model.ControlTheme;
                }
            set
                {
                if (Model.ControlTheme == value)
                    {
                    return;
                    }
                this.RegisterUndo(Resources.ControlThemeTransactionName);
                Model.ControlTheme = value;
                MakeDirty(true);
                }
            }

        #endregion

        #region FullScreen

        public bool FullScreen
            {
            get
                {
                return Model.FullScreen;
                }
            set
                {
                if (Model.FullScreen != value)
                    {
                    this.RegisterUndo(Resources.PlayFullScreenTransactionName);
                    Model.FullScreen = value;
                    MakeDirty();
                    }
                }
            }

        #endregion

        #region Loop

        public bool Loop
            {
            get
                {
                return Model.Loop;
                }
            set
                {
                if (Model.Loop != value)
                    {
                    this.RegisterUndo(Resources.LoopTransactionName);
                    Model.Loop = value;
                    MakeDirty();
                    }
                }
            }

        #endregion

        #region Rewind

        public bool Rewind
            {
            get
                {
                return Model.Rewind;
                }
            set
                {
                if (Model.Rewind != value)
                    {
                    this.RegisterUndo(Resources.RewindMovieAfterPlayTransactionName);
                    Model.Rewind = value;
                    MakeDirty();
                    }
                }
            }

        #endregion


        #region IShape Members


        /// <summary>
        /// Every guid the shape holds is remapped, not only the main asset. This keeps the
        /// thumbnail, original thumbnail, FLV proxy, source and caption references pointing at live
        /// assets after a replace.
        /// </summary>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
            {
            base.ReplaceAsset(replacementAssetInfo);
            if (Model.VideoAssetGuid == replacementAssetInfo.OldAsset.Guid)
                {
                Model.VideoAssetGuid = replacementAssetInfo.NewAsset.Guid;
                _videoasset = null;
                }
            if (OriginalThumbnailAssetGuid == replacementAssetInfo.OldAsset.Guid)
                {
                OriginalThumbnailAsset = replacementAssetInfo.NewAsset;
                }
            if (ThumbnailAssetGuid == replacementAssetInfo.OldAsset.Guid)
                {
                ThumbnailAsset = replacementAssetInfo.NewAsset;
                }
            if (Model.FlvAssetGuid == replacementAssetInfo.OldAsset.Guid)
                {
                Model.FlvAssetGuid = replacementAssetInfo.NewAsset.Guid;
                }
            if (Model.SourceAssetGuid == replacementAssetInfo.OldAsset.Guid)
                {
                Model.SourceAssetGuid = replacementAssetInfo.NewAsset.Guid;
                }
            if (Model.ClosedCaptionsAssetGuid == replacementAssetInfo.OldAsset.Guid)
                {
                Model.ClosedCaptionsAssetGuid = replacementAssetInfo.NewAsset.Guid;
                // The cached caption asset is dropped so the getter looks up the replacement by
                // the new guid.
                closedCaptionsAsset = null;
                }
            // Timing and size are refreshed only when the replaced asset is the shape's own media.
            // A replaced thumbnail or caption file must not resize the video.
            if (Asset == replacementAssetInfo.NewAsset)
                {
                UpdateTimingAndLocationForNewAssetWithFileName(Asset.WorkingFilename);
                }
            }

        /// <summary>
        /// Re-reads a newly assigned media file and refits the shape. A default or generated
        /// thumbnail is dropped so it is regenerated, while a custom poster is kept. The FLV proxy
        /// is cleared because it belonged to the old media.
        /// </summary>
        public void UpdateTimingAndLocationForNewAssetWithFileName(string fileName)
            {
            // Clear old Thumbnail (but not customThumb).
            if (ThumbnailType != ThumbnailType.Custom)
                {
                SetThumbnail(null);
                }
            if (Layer is VideoLayer)
                {
                ((VideoLayer) Layer).ClearCache();
                }
            FlvAsset = null;
            using (var info = new FlvInfo(fileName))
                {
                // The size is captured before Initialize overwrites MovieSize. An empty old size
                // means the shape was never sized, so it is centred at the native size. A changed
                // size means the current bounds are shrunk to the new aspect ratio.
                var movieSize = MovieSize;
                Initialize(info, VideoDisplayMode, false);
                // If this video has been inserted from imported media
                // - it won't have set a size yet
                // Set the location to the size.
                if (movieSize.IsEmpty)
                    {
                    CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));
                    }
                    // It might have been so if it resized the movie, we do the same here
                else if (movieSize != MovieSize)
                    {
                    Location = Rectangle.Round(DrawingHelper.ShrinkRectangleToFit(Location,
                        new RectangleF(0, 0, MovieSize.Width, MovieSize.Height)));
                    }
                }
            // Time is notified before the asset change, so listeners of the asset change already
            // see the new duration.
            NotifyTimeChanged();
            NotifyAssetChanged();
            }

	    /// <summary>
	    /// Only a custom thumbnail counts as a strong reference that keeps its asset alive. A
	    /// generated default poster and the derived assets are weak, so they can be discarded when
	    /// unused.
	    /// </summary>
	    public override void AddAssetReference(IAssetUsageCalculator calculator)
	    {
		    base.AddAssetReference(calculator);
		    if (ThumbnailType == ThumbnailType.Default)
			    calculator.AddWeakReference(this, ThumbnailAssetGuid);
		    else
			    calculator.AddReference(this, ThumbnailAssetGuid);
		    calculator.AddWeakReference(this,
			    Model.VideoAssetGuid,
			    OriginalThumbnailAssetGuid,
			    Model.FlvAssetGuid,
			    Model.SourceAssetGuid,
                Model.ClosedCaptionsAssetGuid);
	    }

	    public override Guid AssetLibraryAssetGuid => AssetGuid;

        /// <summary>
        /// The asset is looked up lazily by guid and cached. The setter keeps the guid in step,
        /// using Guid.Empty for null.
        /// </summary>
        public IVideoAsset VideoAsset
            {
            get
                {
                if (_videoasset == null &&
                    Slide != null && Slide.Assets != null)
                    {
                    _videoasset =
                        Slide.Assets.FindAsset(Model.VideoAssetGuid) as
                        IVideoAsset;
                    }
                return _videoasset;
                }
            set
                {
                if (VideoAsset != value)
                    {
                    this.RegisterUndo(Resources.VideoAssetChangeTransactionName);
                    _videoasset = value;
                    Model.VideoAssetGuid = _videoasset?.Guid ?? Guid.Empty;
                    Change(true);
                    NotifyAssetChanged();
                    MakeDirty(true);
                    }
                }
            }

        public Guid VideoAssetGuid => Model.VideoAssetGuid;

        public override List<Guid> GetAssetGuids()
            {
            var assetGuids = base.GetAssetGuids();
            if (VideoAssetGuid != Guid.Empty)
                {
                assetGuids.Add(Model.VideoAssetGuid);
                }
            if (Model.OriginalThumbnailAssetGuid != Guid.Empty)
                {
                assetGuids.Add(Model.OriginalThumbnailAssetGuid);
                }
            if (Model.ThumbnailAssetGuid != Guid.Empty)
                {
                assetGuids.Add(Model.ThumbnailAssetGuid);
                }
            if (Model.FlvAssetGuid != Guid.Empty)
                {
                assetGuids.Add(Model.FlvAssetGuid);
                }
            if (Model.SourceAssetGuid != Guid.Empty)
                {
                assetGuids.Add(Model.SourceAssetGuid);
                }
            if (Model.ClosedCaptionsAssetGuid != Guid.Empty)
                {
                assetGuids.Add(Model.ClosedCaptionsAssetGuid);
                }
            return assetGuids;
            }

        public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
            {
            base.UpdateAsset(oldAssetGuid, newAsset);
            if (VideoAssetGuid == oldAssetGuid)
                {
                VideoAsset = newAsset as IVideoAsset;
                }
            }

        #region Published Video



        /// <summary>
        /// More than one time-layer context means the clip has been split or trimmed on the
        /// timeline. It must then be re-encoded into a single published file; with one context, the
        /// imported asset is published as is.
        /// </summary>
        private bool NeedToEncode => TimeLayerContexts.Count > 1;

        /// <summary>
        /// Without trimming, this returns the inserted asset itself. Otherwise it returns
        /// VideoAsset, encoding it lazily on first use, so the encode cost is paid at publish time
        /// and only once until VideoAsset is cleared.
        /// </summary>
        protected virtual IVideoAsset PublishedVideo
            {
            get
                {
                if (!NeedToEncode)
                    {
                    return Asset as IVideoAsset;
                    }

                if (VideoAsset == null)
                    {
                    CreatePublishedVideoAsset();
                    }
                return VideoAsset;
                }
            }

        /// <summary>
        /// Encodes the kept timeline chunks of the working file into a temporary MP4 and imports
        /// that as VideoAsset. The temporary file is deleted whether encoding succeeds or throws,
        /// so a failed encode leaves VideoAsset unchanged and no file behind.
        /// </summary>
        protected virtual void CreatePublishedVideoAsset()
            {
            if (Asset == null)
                {
                return;
                }
            var fileName = Asset.WorkingFilename;
            var encoder = new MP4Encoder(fileName);

            // Create encode file first.
            var encodeFile = PathHelper.GetTempFileName(".mp4");

            try
                {
                encoder.VideoChunks.AddRange(CreateVideoChunks());
                encoder.Encode(encodeFile);
                // The working filename is passed along with the encoded file, so the new asset
                // keeps a link to the media it was cut from.
                VideoAsset = Assets.CreateVideoAsset(encodeFile, fileName);
                }
            finally
                {
                if (File.Exists(encodeFile))
                    {
                    File.Delete(encodeFile);
                    }
                }
            }

        /// <summary>
        /// Builds one chunk per timeline context in sorted order. Contexts with zero or negative
        /// duration are skipped, because they would add empty segments. Two contexts starting at 0
        /// ms and 5000 ms, each lasting 2000 ms, yield chunks (0, 2000) and (5000, 2000).
        /// </summary>
        private List<VideoChunk> CreateVideoChunks()
            {
            var orderedTimelines =
                TimeLayerContexts.AsReadOnlySorted();

            List<VideoChunk> chunks = new List<VideoChunk>();
            foreach (ITimeLayerContext timeline in orderedTimelines)
                {
                if (timeline.Duration > 0)
                    {
                    chunks.Add(new VideoChunk(timeline.AssetStartTime, timeline.Duration));
                    }
                }
            return chunks;
            }

        public VideoSourceType VideoSourceType
            {
            get { return Model.VideoSourceType; }
            set { Model.VideoSourceType = value; }
            }

        public int FramesPerSecond
            {
            get { return Model.Movie.FramesPerSecond; }
            set { Model.Movie.FramesPerSecond = value; }
            }

        public virtual int MovieDuration
            {
            get { return Model.Movie.Duration; }
            set { Model.Movie.Duration = value; }
            }

        #endregion

        #region Packaging

        public bool Previewing
            {
            get { return _previewing; }
            set
                {
                if (_previewing != value)
                    {
                    _previewing = value;
                    if (_previewing)
                        {
                        BeginLivePreview();
                        }
                    else
                        {
                        EndLivePreview();
                        }
                    MakeDirty(true);
                    }
                }
            }

        #endregion

        #region Embed Code

        public string EmbedCode
            {
            get { return Model.EmbedCode; }
            set
                {
                if (Model.EmbedCode.Text != value)
                    {
                    this.RegisterUndo(Resources.EmbedCodeTransactionName);
                    Model.EmbedCode.Text = value;
                    if (IsWebObject)
                        {
                        GetOnlineVideoThumbnail();
                        }
                    MakeDirty();
                    }
                }
            }

        /// <summary>
        /// Renders the embed code in an off-screen browser at the movie size and takes its first
        /// frame as the thumbnail. A previous render still pending is disposed, so only the latest
        /// embed code sets the poster. The renderer disposes itself once Ready has fired.
        /// </summary>
        private void GetOnlineVideoThumbnail()
            {
            var localWebFiles = LocalWebFiles.Create(EmbedCode, true);
            browser?.Dispose();
            browser = new WebBrowserRenderer(MovieSize)
                {
                UrlString = localWebFiles.HtmlFilePath,
                };
            browser.Ready += delegate
                                 {
                                 lock (ThumbnailLocker)
                                     {
                                     SetThumbnail(browser.Thumbnail);
                                     }
                                 MakeDirty(true);
                                 browser.Dispose();
                                 browser = null;
                                 };
            }

        public string Url
            {
            get { return Model.Url; }
            set
                {
                if (Model.Url.Text != value)
                    {
                    this.RegisterUndo(Resources.UrlTransactioName);
                    Model.Url.Text = value;
                    MakeDirty(false);
                    }
                }
            }

        public bool IsWebObject =>
            VideoSourceType == VideoSourceType.EmbeddedOrLocal ||
            VideoSourceType == VideoSourceType.Screenr;

        public bool HasCustomThumbnail => ThumbnailType == ThumbnailType.Custom;

        public bool IsOnline => VideoSourceType != VideoSourceType.Personal;

        public virtual Size MovieSize
            {
            get { return Model.Movie.Size; }
            set { Model.Movie.Size.Value = value; }
            }

        public virtual Size MaskSize { get; set; }

        public Size PaddingOffset => MaskSize.IsEmpty ? Size.Empty : new Size(
            Model.Movie.Size.Width - MaskSize.Width,
            Model.Movie.Size.Height - MaskSize.Height);

        /// <summary>
        /// Switching to a custom poster bumps the reference's usage count, because the reference
        /// treats custom thumbnails as owned by this shape.
        /// </summary>
        public ThumbnailType ThumbnailType
            {
            get { return Model.ThumbnailType; }
            set
                {
                if (Model.ThumbnailType != value)
                    {
                    Model.ThumbnailType = value;
                    if (Model.ThumbnailType == ThumbnailType.Custom)
                        {
                        ThumbnailAssetReference.IncrementUsageCountForConsumer();
                        }
                    }
                }
            }

        object IVideoShape.ThumbnailLocker => ThumbnailLocker;

        /// <summary>
        /// The reference is created lazily. Its owner test reads HasCustomThumbnail at call time,
        /// so it follows later changes of ThumbnailType.
        /// </summary>
        private AssetReference ThumbnailAssetReference =>
            thumbnailAssetReference ?? (thumbnailAssetReference = new AssetReference(this,
                // ReSharper disable once ImplicitlyCapturedClosure
                () => Model.ThumbnailAssetGuid,
                // ReSharper disable once ImplicitlyCapturedClosure
                () => HasCustomThumbnail));

        public override void OnModelChanged()
            {
            base.OnModelChanged();
            ThumbnailAssetReference.OnModelChanged();
            }

        protected virtual bool OptimizeThumbnail => true;


        #region Thumbnail

        public IImageContainer GetThumbnail()
            {
            lock (ThumbnailLocker)
                {
                return ThumbnailAsset?.GetImage();
                }
            }

        /// <summary>
        /// Stores an image as the generated thumbnail asset, named after the video asset when that
        /// has a display name. Undo registration is suspended because generated posters arrive
        /// asynchronously and must not appear as user steps. Null with no current thumbnail does
        /// nothing; null otherwise clears it.
        /// </summary>
        public void SetThumbnail(Image value)
            {
            lock (ThumbnailLocker)
                {
                if (ThumbnailAssetGuid != Guid.Empty || value != null)
                    {
                    if (value != null)
                        {
                        using (UndoManager?.DisableUndoRegistration())
                            {
                            ThumbnailAsset = Assets.CreateAsset(value,
                                mutableAsset =>
                                    {
                                    if (!string.IsNullOrWhiteSpace(Asset?.DisplayName))
                                        {
                                        mutableAsset.DisplayName = Asset.DisplayName;
                                        }
                                    },
                                GetMaxImageSizeOverride(value));
                            }
                        }
                    else
                        {
                        ThumbnailAsset = null;
                        }
                    // The slide's cached thumbnail includes this poster, so it is invalidated on
                    // any change.
                    Slide?.ClearThumbnail(false);
                    MakeDirty(true);
                    }
                }
            }

        protected virtual int? GetMaxImageSizeOverride(Image image)
            {
            return null;
            }

        /// <summary>
        /// Before a custom poster replaces the current one, the current image is saved once as the
        /// original thumbnail, so Reset can bring it back. An existing original is never
        /// overwritten; this keeps the very first generated poster across repeated replacements.
        /// </summary>
        private void LoadThumbnailFromAsset(Func<IAsset> assetFunc)
            {
            lock (ThumbnailLocker)
                {
                using (var asset = GetOriginalThumbnail())
                    {
                    if (asset?.Image == null)
                        {
                        using (var original = GetThumbnail())
                            SetOriginalThumbnail(original?.Image);
                        }
                    }
                ThumbnailAsset = assetFunc();
                ThumbnailType = ThumbnailType.Custom;
                Slide?.ClearThumbnail(false);
                MakeDirty(true);
                }
            }

        public Guid ThumbnailAssetGuid
            {
            get { return ThumbnailAssetReference.AssetGuid; }
            private set { ThumbnailAssetReference.AssetGuid = value; }
            }

        /// <summary>
        /// A history entry is added only when a real image replaces an existing one. Clearing to
        /// null is usually internal (restore, regeneration) and is not recorded.
        /// </summary>
        public IAsset ThumbnailAsset
            {
            get { return ThumbnailAssetReference.Asset; }
            private set
                {
                // If we are going to clear the current asset, 
                // we need to record the change
                if (ThumbnailAsset != value)
                    {
                    if (ThumbnailAssetGuid != Guid.Empty)
                        {
                        // Null values are usually because we cleared it ourselves.
                        if (value != null)
                            {
                            this.AddHistory(Resources.ThumbnailChangeTransactionName);
                            }
                        }
                    ThumbnailAssetReference.Asset = value;
                    if (Layer is VideoLayer)
                        {
                        ((VideoLayer) Layer).ClearVideoCache();
                        }
                    }
                else if (ThumbnailAssetGuid != Guid.Empty && value == null)
                    {
                    ThumbnailAssetGuid = Guid.Empty;
                    }
                MakeDirty(true);
                }
            }

        #endregion

        #region Thumbnail

        private Guid OriginalThumbnailAssetGuid
            {
            get { return OriginalThumbnailAssetReference.AssetGuid; }
            set { OriginalThumbnailAssetReference.AssetGuid = value; }
            }

        public IImageContainer GetOriginalThumbnail()
            {
            lock (ThumbnailLocker)
                {
                return OriginalThumbnailAsset?.GetImage();
                }
            }

        public void SetOriginalThumbnail(Image value)
            {
            lock (ThumbnailLocker)
                {
                if (value != null)
                    {
                    OriginalThumbnailAsset = Assets.CreateAsset(value);
                    }
                }
            }

        private IAssetReference OriginalThumbnailAssetReference =>
            originalThumbnailAssetReference ?? (originalThumbnailAssetReference = AssetReference.AsWeakReference(this,
                // ReSharper disable once ImplicitlyCapturedClosure
                () => Model.OriginalThumbnailAssetGuid));

        private IAsset OriginalThumbnailAsset
            {
            get { return OriginalThumbnailAssetReference?.Asset; }
            set
                {
                if (OriginalThumbnailAsset != value)
                    {
                    // If we are going to clear the current asset, 
                    // we need to record the change
                    this.AddHistory(Resources.PublishedBackgroundAssetTransactionName);
                    OriginalThumbnailAssetReference.Asset = value;
                    }
                }
            }

        #endregion

        #region Flv

        /// <summary>
        /// Setting these guids records no undo step and leaves the model's copy state as it is.
        /// </summary>
        public IAsset FlvAsset
            {
            get { return Assets.FindAsset(Model.FlvAssetGuid); }
            set
                {
                if (FlvAsset != value)
                    {
                    // Don't register for memory copy
                    Model.FlvAssetGuid = (value != null) ? value.Guid : Guid.Empty;
                    }
                }
            }

        #endregion

        #region Source

        public IAsset SourceAsset
            {
            get { return Assets.FindAsset(Model.SourceAssetGuid); }
            set
                {
                if (SourceAsset != value)
                    {
                    // Don't register for memory copy
                    Model.SourceAssetGuid = value != null ? value.Guid : Guid.Empty;
                    }
                }
            }
        #endregion

        #endregion

        public override void ClearCache()
            {
            if (HasLayer && !Layer.IsDragging)
                {
                base.ClearCache();
                }
            }

        public override string GetPlainTextCore()
            {
            return string.Empty;
            }

        #region Mode

        public VideoMode Mode
            {
            get { return Model.VideoMode; }
            set { Model.VideoMode = value; }
            }

        #endregion

        #region Video Display Mode

        public VideoDisplayMode VideoDisplayMode
            {
            get { return Model.VideoDisplayMode; }
            set
                {
                if (Model.VideoDisplayMode != value)
                    {
                    this.RegisterUndo(Resources.VideoDisplayModeTransactionName);
                    Model.VideoDisplayMode = value;
                    MakeDirty(true);
                    }
                }
            }

        #endregion

        #region Control Mode

        public BrowserControls BrowserControls
            {
            get { return Model.BrowserControls; }
            set
                {
                if (Model.BrowserControls != value)
                    {
                    this.RegisterUndo(Resources.BrowserControlsTransactionName);
                    Model.BrowserControls = value;
                    MakeDirty();
                    }
                }
            }

        #endregion

        #region CompressOnPublish

        /// <summary>
        /// No video asset counts as compressed.
        /// </summary>
        public bool CompressedOnInsert
            {
            get
                {
                var asset = Asset as IVideoAsset;
                return asset == null || asset.CompressedOnInsert;
                }
            }

        /// <summary>
        /// A video that was compressed when inserted always reports true, whatever the stored flag
        /// is.
        /// </summary>
        public virtual bool CompressOnPublish
            {
            get { return (bool) Model.CompressOnPublish || CompressedOnInsert; }
            set
                {
                if ((bool) Model.CompressOnPublish != value)
                    {
                    this.RegisterUndo(oldValue =>
                                          {
                                          Model.CompressOnPublish = oldValue;
                                          MakeDirty();
                                          }, () => Model.CompressOnPublish.Value, value, Resources.CompressOnPublishTransactionName);
                    }
                }
            }

        #endregion

        /// <summary>
        /// Restores the native size and clears rotation. The shape is re-centred only when the
        /// native size exceeds the slide.
        /// </summary>
        private void ResetSize()
            {
            var s = MovieSize;
            if (!s.IsEmpty)
                {
                var slideSize = Slide.Size;
                Size = s;
                Rotation = 0f;
                if (s.Width > slideSize.Width || s.Height > slideSize.Height)
                    {
                    Center();
                    }
                }
            }

        public override void PerformLayout(RectangleF layoutRectangle)
            {
            Center(layoutRectangle, false);
            }

        public virtual bool IsVideo
            {
            get
                {
                return
                    ShowControls ||
                    Mode == VideoMode.OverflashIndependent ||
                    Play == PlayMovie.OnClick ||
                    Play == PlayMovie.VideoClick ||
                    Loop ||
                    Rewind ||
                    !string.IsNullOrEmpty(Url) ||
                    Asset != null;
                }
            }

        /// <summary>
        /// Treated as plain SWF content only with no controls, inline-SWF mode, play-on-load and an
        /// attached asset.
        /// </summary>
        public bool IsSwf
            {
            get
                {
                return !ShowControls &&
                       Mode == VideoMode.SWFInlineSWF &&
                       Play == PlayMovie.OnLoadStop &&
                       Asset != null;
                }
            }

        /// <summary>
        /// A personal video in independent overlay mode with no measured duration cannot be
        /// published. Otherwise publishing needs either media or a web object.
        /// </summary>
        public override bool CanPublish
            {
            get
                {
                if (Mode == VideoMode.OverflashIndependent &&
                    VideoSourceType == VideoSourceType.Personal &&
                    MovieDuration == 0)
                    {
                    return false;
                    }
                return base.CanPublish && (HasAsset || IsWebObject);
                }
            }

        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
            {
            return CreateObjectDataInstance(e);
            }

        public override bwObjectData CreateBindingObjectDataInstance(ObjectDataEventArgs2 e)
            {
            return CreateObjectDataInstance(e);
            }

        public override void AssignAccessibility(bwIAccessibility accObj)
            {
            base.AssignAccessibility(accObj);
            var pluginBase = accObj as bwIDefaultAction;
            if (pluginBase != null)
                {
                DefaultAccessibilityCalculator.SetDefaultAction(pluginBase);
                }
            }

        protected virtual Zaldaren.Design.Video.Publish.VideoPublishArgs CreateVideoPublishArgsInstance(ObjectDataEventArgs2 e = null)
        {
            return new VideoPublishArgs(this, e);
        }

        /// <summary>
        /// Fills in the shared publish settings. Save arguments come first, because asset data from
        /// the published video may then override them. The duration is the visible span on the
        /// slide, not the clip length. MP4 output always uses OnLoadStop regardless of Play.
        /// </summary>
        private void InitializeVideoPublishArgs(IPlayerService service, Zaldaren.Design.Video.Publish.VideoPublishArgs e)
        {
            InitializeVideoSaveArgs(service, e);

            var pub = PublishedVideo;
            if (pub != null && !pub.IsMissing)
            {
                e.InitializeFromAsset(pub);
            }

            e.UniqueKey = UniqueKey;
            var bounds = Location;
            // A shape inside a state is positioned relative to that state's origin, so its bounds
            // are moved into slide coordinates.
            if (IsPartOfState && Slide is IShapeStateInfo)
            {
                bounds.Offset(((IShapeStateInfo) Slide).Origin);
            }
            e.Bounds = Rectangle.Round(bounds);

            e.AltText = GetAltText(e.Service, out bool _);

            var start = GetActualStartTime();
            var end = GetActualEndTime();
            e.Duration = TimeSpan.FromMilliseconds(end - start);
            e.SlideDuration = TimeSpan.FromMilliseconds(Slide.Duration);
            e.PlayMovie = service.MP4 ? PlayMovie.OnLoadStop : Play;
            e.VideoMode = Mode;
            e.VideoDisplayMode = VideoDisplayMode;
            e.VideoSourceType = VideoSourceType;
            e.ShowControls = ShowControls;
            e.ControlTheme = ControlTheme;
            e.BrowserControls = BrowserControls;
            e.Loop = Loop;
            e.AutoRewind = Rewind;
            e.ToggleOnKeyPress = PublishMediaToggleOnKeyPress;
            e.JpegQuality = service.PublishSettings.JpegQuality;
            e.FramesPerSecond = FramesPerSecond;
            e.Volume = Volume;
            e.Url = Url;
            e.PosterType = ThumbnailType;
            e.CompressOnPublish = CompressOnPublish;
            e.HlsVideoPublishArgs = service.PublishSettings.ShouldStreamVideo ?
                HlsVideoPublishArgs.GetDefaultHlsVideoPublishArgs() : null;
        }

        /// <summary>
        /// Analytics are recorded after the stage object is built, so a failed build is not
        /// tracked.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
            {
            var results = GenerateStageObjectInstance(service, slide);
            videoAnalyticsTracker.TrackPublishTimeVideoAnalytics(this, service);
            return results;
            }

        private bwStageObject GenerateStageObjectInstance(IPlayerService service, bwSlideBase slide)
            {
            var drawingTheme = OverrideDrawingTheme(slide.DrawingTheme);
            if (IsWebObject)
                {
                return WebObjectPublisher.CreateStageObject(service, this, GetDepth(), false, drawingTheme);
                }
            var args = CreateVideoPublishArgsInstance();
            InitializeVideoPublishArgs(service, args);
            return videoPublisher.CreateStageObject(args, drawingTheme);
            }

        protected virtual bool PublishMediaToggleOnKeyPress => true;

        protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine,
            bwStageObject stageObj)
            {
            if (IsWebObject)
                {
                WebObjectPublisher.AddTimelineEvents(service, timeLine, this, stageObj);
                return;
                }

            base.AddPlayerEventsCore(service, timeLine, stageObj);

            var release = CreateVideoPublishArgsInstance();
            InitializeVideoPublishArgs(service, release);
            release.Timeline = timeLine;

            videoPublisher.AddTimelineEvents(release);
            }

        /// <summary>
        /// Encodes at the shape size, or at the native movie size when the video opens in a new
        /// window. The slide gets the final say through IVideoEncodeInfoProvider.
        /// </summary>
        private Size GetEncodeSize()
            {
            var encodeSize = Size.ToSize();
            if (MovieSize.Width > 0 && MovieSize.Height > 0 && VideoDisplayMode == VideoDisplayMode.NewBrowserWindow)
                {
                encodeSize = MovieSize;
                }
            if (Slide is IVideoEncodeInfoProvider videoEncodeInfoProvider)
                {
                encodeSize = videoEncodeInfoProvider.GetEncodeSize(this, encodeSize);
                }
            return encodeSize;
            }

        protected virtual VideoSaveArgs CreateVideoSaveArgsInstance(IVideoAsset asset)
        {
            return new VideoSaveArgs(asset);
        }

        private void InitializeVideoSaveArgs(IPlayerService service, VideoSaveArgs e)
        {
            e.Service = service;
            e.VideoQuality = service.PublishSettings.VideoQuality;
            e.AudioBitrate = service.PublishSettings.VideoAudioBitrate;

            e.EncodeSize = GetEncodeSize();
            e.VideoSize = MovieSize;
            e.VideoDuration = TimeSpan.FromMilliseconds(MovieDuration);
        }

        bwObjectData IVideoShape.CreateObjectDataInstanceCore(ObjectDataEventArgs2 e)
            {
            return CreateObjectDataInstanceCore(e);
            }
        /// <summary>
        /// Web objects are published as generic web objects with a placeholder image. For iOS and
        /// HTML5 the poster is copied into a new bitmap inside the using block, because the source
        /// image container is disposed right after.
        /// </summary>
        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
            {
            if (IsWebObject)
                {
                return WebObjectPublisher.CreateObjectData(e, this, Zaldaren.Resources.Properties.Resources.WebVideo,
                    e.Service.PublishSettings.JpegQuality);
                }

            var args = CreateVideoPublishArgsInstance(e);
            InitializeVideoPublishArgs(e.Service, args);
            args.Events = e.StageObj;
            args.ClosedCaptionsAsset = ClosedCaptionsAsset;

            if (e.Service.iOS || e.Service.Html5)
                {
                using (var imgContainer = GetThumbnail())
                    {
                    Image thumbnail = imgContainer?.Image;
                    args.PosterFrame = thumbnail != null ? new Bitmap(thumbnail) : null;
                    }
                return videoPublisher.CreateObjectData(args);
                }
            else
                {
                return videoPublisher.CreateObjectData(args);
                }
            }

        protected override void InitializeShape()
            {
            base.InitializeShape();
            Model.Name = Resources.VideoModeVideo;
            LockAspectRatio = true;
            Transparent = false;
            ShowUntilEnd = false;
            Autofit = Autofit.Shape;
            Appearance.Shadow.Preset = ShadowPreset.Offset_Bottom;
            }

        public void Initialize(ISlideBase slide, IAsset asset)
            {
            Asset = asset ?? throw new ArgumentNullException(nameof(asset));
            Initialize(slide);
            TimeLayerContext.ShowUntilEnd = true;
            Center();
            SelectOnly(ShapeSelectionReason.Added);
            }

        public void Initialize(IPlaceholder placeHolder, IAsset asset)
            {
            Asset = asset ?? throw new ArgumentNullException(nameof(asset));
            Initialize(placeHolder);
            TimeLayerContext.ShowUntilEnd = true;
            Center(placeHolder.Location, false);
            SelectOnly(ShapeSelectionReason.Added);
            }

        public void Initialize(ISlideBase slide, IOnlineVideo onlineVideo, string embedCode)
            {
            if (onlineVideo == null)
                {
                throw new ArgumentNullException(nameof(onlineVideo));
                }
            Initialize(slide);
            Initialize(onlineVideo, VideoDisplayMode.Inline);
            EmbedCode = embedCode;
            TimeLayerContext.ShowUntilEnd = true;
            Center();
            SelectOnly(ShapeSelectionReason.Added);
            }

        #region Poster Frame

        /// <summary>
        /// Subscribes only once, while the shape has focus, so that scrubbing updates the poster
        /// background for the current slide only.
        /// </summary>
        private void HookTimelineEvents()
            {
            if (!eventsConfigured && Slide != null && Slide.Project != null)
                {
                eventsConfigured = true;
                Slide.Project.TimelineTimeChanged +=
                    Project_TimelineTimeChanged;
                }
            }

        private void UnhookTimelineEvents()
            {
            if (eventsConfigured && Slide != null && Slide.Project != null)
                {
                eventsConfigured = false;
                Slide.Project.TimelineTimeChanged -=
                    Project_TimelineTimeChanged;
                }
            }

        private void Project_TimelineTimeChanged(object sender, ScrubbingEventArgs e)
            {
            UpdateSlideBackground();
            }

        /// <summary>
        /// The background updates only when this shape's slide is the one being edited.
        /// </summary>
        private void UpdateSlideBackground()
            {
            var time = ProjectFile.TimelineService.CurrentTime;
            if (Layer is VideoLayer layer && ProjectProvider.CurrentSlideBase != null &&
                Slide == ProjectProvider.CurrentSlideBase)
                {
                layer.UpdateBackgroundFromPlayheadTime(time);
                }
            }

        /// <summary>
        /// Generates the poster from the media file, unless the poster is custom or the asset is
        /// the embedded-SWF-player type. The frame is captured asynchronously by a preview player,
        /// and AS3 FLV files need the AS3 variant of that player.
        /// </summary>
        public void UpdateThumbnail()
            {
            if (ThumbnailType != ThumbnailType.Custom &&
                Asset.AssetType != AssetType.FlvEmbeddedSWFPlayer)
                {
                ReleaseThumbInfo();
                thumbfile = Asset.SaveAssetToTempFile();
                if (File.Exists(thumbfile))
                    {
                    thumbinfo = new FlvInfo(thumbfile);
                    thumbinfo.ThumbnailReady += thumbinfo_ThumbnailReady;
                    var video = Asset as IVideoAsset;
                    var isAS3Video = video != null &&
                                     video.ASVersion == ASVersion.AS3 &&
                                     video.AssetType == AssetType.Flv;

                    string previewVideoPlayer = Path.Combine(ZaldarenApplication.StartupPath, "VideoPreview.swf");
                    if (isAS3Video)
                        {
                        previewVideoPlayer = Path.Combine(ZaldarenApplication.StartupPath, "VideoPreviewAS3.swf");
                        }
                    thumbinfo.GetThumbnailAsync(previewVideoPlayer, isAS3Video);
                    }
                }
            // When the layer is not showing the poster frame, its background follows the current
            // playhead instead.
            if (Layer is VideoLayer layer)
                {
                if (!layer.ShowPosterFrame)
                    {
                    layer.UpdateBackgroundFromPlayheadTime(ProjectFile.TimelineService.CurrentTime);
                    }
                }
            }

        /// <summary>
        /// Runs once per request: it unsubscribes and disposes the prober, so a later
        /// UpdateThumbnail starts with a fresh one.
        /// </summary>
        private void thumbinfo_ThumbnailReady(object sender, FlvThumbnailEventArgs e)
            {
            SetThumbnail(e.Thumbnail);
            MakeDirty(true);
            ReleaseThumbInfo();
            }

        private void ReleaseThumbInfo()
            {
            if (thumbinfo != null)
                {
                thumbinfo.ThumbnailReady -= thumbinfo_ThumbnailReady;
                thumbinfo.Dispose();
                thumbinfo = null;
                }
            if (!string.IsNullOrEmpty(thumbfile) && File.Exists(thumbfile))
                {
                File.Delete(thumbfile);
                }
            thumbfile = string.Empty;
            }

        #endregion

        #region Initialize

        /// <summary>
        /// Applies probed media info to the shape. Duration is rounded to whole milliseconds. For a
        /// video shown on the slide, the slide is stretched to fit it when it uses the timeline.
        /// The shape's own duration is never less than 3000 ms, so a 1200 ms clip still gets a 3000
        /// ms timeline bar. A new-browser-window video touches neither the slide nor the shape
        /// duration.
        /// </summary>
        public void Initialize(
            IVideoInitializationInfo info, 
            VideoDisplayMode videoDisplayMode, 
            bool centerOnStage)
            {
            Codec = info.Codec;
            var duration = info.Duration.TotalMilliseconds.RoundToInt();
            MovieDuration = duration;
            MovieSize = info.Size;
            if (centerOnStage)
                {
                CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));
                }
            if (videoDisplayMode != VideoDisplayMode.NewBrowserWindow)
                {
                // Only grow the slide, never shrink it. A 45000 ms clip on a 30000 ms slide makes
                // the slide 45000 ms, but a 10000 ms clip leaves it at 30000.
                if (duration > Slide.Duration && UsesTimeline)
                    {
                    Slide.Duration = duration;
                    }
                Duration = Math.Max(3000, duration);
                }

            // The frame rate is truncated by the cast, so 29.97 fps is stored as 29.
            FramesPerSecond = (int)info.FrameRate;
            // The thumbnail is initialized after size and duration are set, because the callbacks
            // passed by the FlvInfo and SWFInfo overloads (UpdateThumbnail, SetThumbnail) act on
            // this shape's current state.
            info.InitializeThumbnail();
            info.UpdateAsset(Asset);
            }

        public void Initialize(FlvInfo flvInfo, VideoDisplayMode videoDisplayMode, bool centerOnStage)
            {
            Initialize(new FlvVideoInitializationInfo(flvInfo, UpdateThumbnail), videoDisplayMode, centerOnStage);
            }

        public void Initialize(SWFInfo swfInfo, VideoDisplayMode videoDisplayMode)
            {
            Initialize(new SwfVideoInitializationInfo(swfInfo, SetThumbnail), videoDisplayMode, true);
            }

        public static readonly string PreviewEventName = "PreviewVideo";

        #endregion

        #region OnlineVideo

        /// <summary>
        /// Swaps in a different online video as one undo group, and only when the embed code
        /// actually changes. The order matters: MovieSize is set after Url so a transition does not
        /// scrub with a stale size, and EmbedCode is set last because for web objects its setter
        /// starts the browser thumbnail render.
        /// </summary>
        public void SetOnlineVideo(IOnlineVideo onlineVideo,
            string embedCode)
            {
            if (EmbedCode != embedCode)
                {
                using (UndoManager.BeginUndoGrouping(Resources.EmbedCodeTransactionName))
                    {
                    this.AddHistory(Resources.EmbedCodeTransactionName);
                    Url = onlineVideo.EmbedCode;
                    // Set after, so transitioning doesn't attempt to scrub and blows up
                    MovieSize = onlineVideo.Dimensions;
                    var thumb = onlineVideo.GetThumbnail(Size.ToSize());
                    if (thumb != null)
                        {
                        SetThumbnail(thumb.Image);
                        }
                    VideoSourceType = onlineVideo.SourceType;
                    var duration = (int) Math.Round(onlineVideo.Duration.TotalMilliseconds);
                    MovieDuration = duration;
                    var title = onlineVideo.Title;
                    if (!string.IsNullOrEmpty(title))
                        {
                        Name = title;
                        }
                    if (VideoDisplayMode != VideoDisplayMode.NewBrowserWindow)
                        {
                        if (Slide != null && duration > Slide.Duration)
                            {
                            Slide.Duration = duration;
                            }
                        Duration = Math.Max(3000, duration);
                        }
                    FramesPerSecond = onlineVideo.FrameRate;
                    EmbedCode = embedCode;
                    // Only non-web videos stop at their own end. Web objects are left as they
                    // were.
                    if (!IsWebObject)
                        {
                        ShowUntilEnd = false;
                        }
                    }
                }
            }

        /// <summary>
        /// Sizes the shape for an online video. When it is not centred, the current box is kept if
        /// the movie is smaller. Otherwise a box with the movie's aspect ratio is fitted inside it,
        /// keeping a negative (mirrored) width or height. A 640x360 movie in a 400-wide box gives
        /// 400x225.
        /// </summary>
        public void Initialize(IOnlineVideo onlineVideo,
            VideoDisplayMode videoDisplayMode, bool centerOnStage = true)
            {
            Url = onlineVideo.EmbedCode;
            MovieSize = onlineVideo.Dimensions;
            if (centerOnStage)
                {
                CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));
                }
            else
                {
                var r = Location;
                r = ImagingHelper.NormalizeRectangle(r);
                var bg = r;
                var size = (SizeF) MovieSize;

                // A movie larger than the box in either direction fits by its own size rather than
                // the box's.
                if (size.Width > r.Width || size.Height > r.Height)
                    {
                    bg = new RectangleF(0, 0, size.Width, size.Height);
                    }
                    // Aspect vertical
                else if (size.Width > size.Height)
                    {
                    var ratio = (float) size.Height / (float) size.Width;
                    bg = new RectangleF(0, 0, bg.Width, bg.Width * ratio);
                    }
                else
                    {
                    var ratio = (float) size.Width / (float) size.Height;
                    bg = new RectangleF(0, 0, bg.Height * ratio, bg.Height);
                    }

                var r2 = DrawingHelper.ShrinkRectangleToFit(r, bg);
                // A negative width means the shape is mirrored. The sign is restored after
                // fitting, so the flip is kept.
                if (Width < 0)
                    {
                    r2.X = r2.Right;
                    r2.Width *= -1;
                    }
                if (Height < 0)
                    {
                    r2.Y = r2.Bottom;
                    r2.Height *= -1;
                    }
                Layer.Location = r2;
                }
            var thumb = onlineVideo.GetThumbnail(Size.ToSize());
            if (thumb != null)
                {
                SetThumbnail(thumb.Image);
                }

            VideoSourceType = onlineVideo.SourceType;
            var duration = (int) Math.Round(onlineVideo.Duration.TotalMilliseconds);
            MovieDuration = duration;
            var title = onlineVideo.Title;
            if (!string.IsNullOrEmpty(title))
                {
                Model.Name = title;
                }
            if (videoDisplayMode != VideoDisplayMode.NewBrowserWindow)
                {
                if (Slide != null && duration > Slide.Duration)
                    {
                    Slide.Duration = duration;
                    }
                Duration = Math.Max(3000, duration);
                }
            FramesPerSecond = onlineVideo.FrameRate;
            // Web objects stay visible to the end of the slide because their length is not
            // controlled by the slide timeline.
            if (IsWebObject)
                {
                ShowUntilEnd = true;
                }
            }

        #endregion
        #endregion

        #region Overrides

        protected override StockImages TimeLayerIconType => StockImages.MScreenRecord;

        public override bool DrawBackroundPauseIndicator => true;

        /// <summary>
        /// Each legacy entry maps to one model field. The first one that matches ends the search.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
            {
            if (base.LegacySetObjectData(entry, c, context))
                {
                return true;
                }

            if (Serialization.GetEnumValue(entry, "codec", Model.Codec))
                {
                return true;
                }
            if (Serialization.GetEnumValue(entry, "play", Model.Play))
                {
                return true;
                }
            if (Serialization.GetInt32(entry, c, "volume", Model.Volume))
                {
                return true;
                }
            if (Serialization.GetBoolean(entry, c, "mute", Model.Mute))
                {
                return true;
                }
            if (Serialization.GetBoolean(entry, c, "showcontrols", Model.ShowControls))
                {
                return true;
                }
            if (Serialization.GetString(entry, c, "controltheme", Model.ControlTheme))
                {
                return true;
                }
            if (Serialization.GetBoolean(entry, c, "fullscreen", Model.FullScreen))
                {
                return true;
                }
            if (Serialization.GetBoolean(entry, c, "loop", Model.Loop))
                {
                return true;
                }
            if (Serialization.GetBoolean(entry, c, "rewind", Model.Rewind))
                {
                return true;
                }
            if (Serialization.GetInt32(entry, c, "movieduration", Model.Movie.Duration))
                {
                return true;
                }
            if (Serialization.GetInt32(entry, c, "framespersecond", Model.Movie.FramesPerSecond))
                {
                return true;
                }
            if (Serialization.GetSize(entry, c, "moviesize", Model.Movie.Size))
                {
                return true;
                }
            if (Serialization.GetString(entry, c, "embedcode", Model.EmbedCode))
                {
                return true;
                }
            if (Serialization.GetString(entry, c, "url", Model.Url))
                {
                return true;
                }
            if (Serialization.GetEnumValue(entry, "mode", Model.VideoMode))
                {
                return true;
                }
            if (Serialization.GetBoolean(entry, c, "compressOnPublish", Model.CompressOnPublish))
                {
                return true;
                }
            if (Serialization.GetEnumValue(entry, "videodisplaymode", Model.VideoDisplayMode))
                {
                return true;
                }
            // Older files may hold SizableActual, which is no longer offered, so it is loaded as
            // SizableCustom.
            if (Serialization.GetEnumValue(entry, "browserdisplaymode", Model.BrowserControls))
                {
                // Handle removing allow screen so adjust it here
                if (Model.BrowserControls == BrowserControls.SizableActual)
                    {
                    Model.BrowserControls = BrowserControls.SizableCustom;
                    }
                return true;
                }
            if (Serialization.GetEnumValue(entry, "thumbnailType", Model.ThumbnailType))
                {
                return true;
                }
            if (Serialization.GetEnumValue(entry, "videosourcetype", Model.VideoSourceType))
                {
                return true;
                }
            if (Serialization.GetGuid(entry, c, "videoassetguid", Model.VideoAssetGuid))
                {
                return true;
                }
            if (Serialization.GetGuid(entry, c, "originalThumbnailAssetGuid", Model.OriginalThumbnailAssetGuid))
                {
                return true;
                }
            if (Serialization.GetGuid(entry, c, "thumbnailAssetGuid", Model.ThumbnailAssetGuid))
                {
                return true;
                }
            if (Serialization.GetGuid(entry, c, "flvAssetGuid", Model.FlvAssetGuid))
                {
                return true;
                }
            if (Serialization.GetGuid(entry, c, "sourceAssetGuid", Model.SourceAssetGuid))
                {
                return true;
                }
            if (Serialization.GetGuid(entry, c, "closedCaptionsAssetGuid", Model.ClosedCaptionsAssetGuid))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Cached thumbnail and caption objects are dropped before the base restores the model.
        /// Afterwards they are resolved again from the restored guids rather than kept from the
        /// undone state.
        /// </summary>
        public override void Restore(IHistoryState state)
            {
            ThumbnailAsset = null;
            closedCaptionsAsset = null;
            base.Restore(state);
            }

        /// <summary>
        /// Paints the shape in media state into a metafile to capture effects such as shadows.
        /// Zero-sized bounds fall back to the shape size, because some effects need a source
        /// rectangle. A SWF is written only when the bounds exceed 1x1.
        /// </summary>
        private RectangleF ExportEffects(IPlayerService service, string fileName, DrawingTheme drawingTheme)
            {
            var swfFilePath = Path.ChangeExtension(fileName, ".swf");

            // Force media style.
            var eventArgs = new MetafileEventArgs(Slide,string.Empty, drawingTheme)
            {
                State = PaintState.Media_Swf,
            };

            // SWF media starts at 0 * Location
            ApplyOriginOffset(eventArgs);
            using (var enhMetafile = GetEnhMetafile(eventArgs))
                {
                var effectsMetaBounds = enhMetafile.GetBounds();

                // Some effects needs a source rectangle (ink)
                if (FloatingPointHelper.Equal(effectsMetaBounds.Width, 0, .00001) ||
                    FloatingPointHelper.Equal(effectsMetaBounds.Height, 0, .00001))
                    {
                    effectsMetaBounds.Size = Size;
                    }

                // If the media has effects, we need an empty metafile with correct bounds
                if (effectsMetaBounds.Width > 1 && effectsMetaBounds.Height > 1)
                    {
                    var effectsSources = MetaSource.FromMetafiles(new[] { enhMetafile.Metafile }, Location);

                    effectsSources[0].Vectored = false;

                    // We create a dummy swf even for non swfs, since it saves time to get flash file dimensions
                    ExportToSwf(service, effectsSources, swfFilePath, effectsMetaBounds.Width, effectsMetaBounds.Height);
                    service.AddFile(swfFilePath);
                    }
                return effectsMetaBounds;
                }
            }

        protected override bool ExportText => false;

        protected override void ExportVectorText(bwSlideBase slide, IImageContext imageContext, IPlayerService service, bwStageObject stageObj, bwObjectData data)
            {
            }

        /// <summary>
        /// Preview output for web objects is cached apart from published output, because the two
        /// differ.
        /// </summary>
        protected override string GetPublishCacheKey(IPlayerService service, string key)
            {
            var pubKey = base.GetPublishCacheKey(service, key);
            if (service.Previewing && IsWebObject)
                {
                pubKey += "_Preview";
                }
            return pubKey;
            }

        /// <summary>
        /// Windowed and click-to-play web videos export only a thumbnail. Other videos may export
        /// an effects image as the stage background. They also export a custom poster only when
        /// playback waits for a click, because otherwise the poster would be drawn twice.
        /// </summary>
        internal protected override RectangleF Export(bwSlideBase slide, IPlayerService service, string fileName, bwStageObject stageObj, object context)
            {
            // This is something like a live preview in a new browser window
            if (ShouldExportThumbnailForNewBrowserWindow(service))
                {
                var bounds = ExportCore(service, fileName, stageObj, context);
                if (ShouldAddSwfThumbnailFile(service, fileName))
                    {
                    service.AddFile(fileName);
                    }
                return bounds;
                }

            // If we should have a poster frame and NOT play on load, we don't want to show text, so we export this here
            // the metafile context that handles text for flash export, will NOT paint text metafiles if Effect key is set,
            // and the effects dictionary is null.
            var results = new RectangleF(0F, 0F, Width, Height);
            if (ShouldExportEffectsImage(service, fileName, stageObj.DrawingTheme, out var effectsMetaBounds))
                {
                if (stageObj is bwObjVideo)
                    {
                    SetEffectsImageBackground(service, stageObj, effectsMetaBounds);
                    }
                service.AddFile(fileName);
                }

            if (ShouldExportThumbnailForCustomThumbnail())
                {
                ExportCore(service, fileName, stageObj, context);
                if (ShouldAddSwfThumbnailFile(service, fileName))
                    {
                    service.AddFile(fileName);
                    }
                }

            return results;
            }

        protected override void PublishTriggers(IPlayerService service, bwStageObject stageObj, bwSlideBase slide)
            {
            base.PublishTriggers(service, stageObj, slide);
            if (VideoDisplayMode == VideoDisplayMode.NewBrowserWindow)
                {
                return;
                }
            // 100 is the player default, so only other levels need an action at slide start. A
            // muted video reports 0 and therefore always gets one.
            if (Volume != 100)
                {
                var setVolume = new bwActSetVolume(((ICollectionItem) Slide).GetRelativeKey(this, slide), Volume, eValueType.Percent);
                slide.FindEvent(typeof(bwEvtSlideStart), true).AddAction(setVolume);
                }
            }

        private static bool ShouldAddSwfThumbnailFile(IPlayerService service, string fileName)
            {
            return service.Swf &&
                   fileName != null &&
                   Path.GetExtension(fileName)
                       .Equals(".swf", StringComparison.OrdinalIgnoreCase);
            }

        private bool ShouldExportThumbnailForNewBrowserWindow(IPlayerService service)
            {
            return VideoDisplayMode == VideoDisplayMode.NewBrowserWindow ||

                   // We self expand when hitting browser as we don't cache hpi to prevent double hpi slides....
                   (IsWebObject &&
                    (service.Previewing ||
                     Play == PlayMovie.OnClick ||
                     service.MP4));
            }

        private bool ShouldExportThumbnailForCustomThumbnail()
            {
            return HasCustomThumbnail &&

                   // No need to export the thumbnail twice....
                   (Play == PlayMovie.OnClick ||
                    Play == PlayMovie.VideoClick);
            }

        /// <summary>
        /// Effect images exist only for Flash output. Any other target returns empty bounds and
        /// exports nothing.
        /// </summary>
        private bool ShouldExportEffectsImage(IPlayerService service, string fileName, DrawingTheme drawingTheme, out RectangleF effectsMetaBounds)
            {
            if (!service.Swf)
                {
                //No need if we are not exporting flash.
                effectsMetaBounds = RectangleF.Empty;
                return false;
                }
            effectsMetaBounds = ExportEffects(service, fileName, drawingTheme);
            return effectsMetaBounds.Width > 1 && effectsMetaBounds.Height > 1;
            }

        /// <summary>
        /// The file name must match the one the exporter writes for this shape, since the
        /// background only references it by URL.
        /// </summary>
        private void SetEffectsImageBackground(IPlayerService service, bwStageObject stageObj, RectangleF effectsMetaBounds)
            {
            var fileName = "Shape" + UniqueKey + ".swf";

            var effectsImageData = new bwImageData
            {
                Asset = new bwAsset(bwAssetType.Image)
                {
                    Url = service.ContentFolderName + "/" + fileName,
                    Width = (int)effectsMetaBounds.Width,
                    Height = (int)effectsMetaBounds.Height,
                }
            };
            stageObj.Background = new bwBackground(effectsImageData);
            }

        #endregion

        #region IAssetInfo Members

        Size IAssetInfo.OriginalSize
            {
            get { return MovieSize; }
            }

        void IAssetInfo.ResetToOriginalSize()
            {
            var original = (this as IAssetInfo).OriginalSize;
            if (!original.IsEmpty)
                {
                OnMoving(MoveReason.NewBounds);
                try
                    {
                    ResetSize();
                    }
                finally
                    {
                    OnMoved(MoveReason.NewBounds);
                    }
                }
            }

            #endregion

        protected override bool InternalCanHaveTriggers => !IsWebObject;

        bool IChangePicture.CanChange => true;

        /// <summary>
        /// Takes a ready asset first, then a file on disk, and only then builds an asset from an
        /// in-memory image with an optional custom display name.
        /// </summary>
        void IChangePicture.LoadFromReplacementImageInfo(IReplacementImageInfo replacementImageInfo)
            {
            lock (ThumbnailLocker)
                {
                if (replacementImageInfo.Asset != null)
                    {
                    LoadThumbnailFromAsset(() => replacementImageInfo.Asset);
                    return;
                    }
                if (replacementImageInfo.FileInfo != null)
                    {
                    LoadThumbnailFromAsset(() => ProjectFile.Current.Assets.CreateAsset(replacementImageInfo.FileInfo.FullName));
                    return;
                    }
                var newAsset = ProjectFile.Current.Assets.CreateAsset(
                    replacementImageInfo.Image, replacementImageInfo.FileInfo?.FullName,
                    mutableAsset =>
                        {
                        if (!string.IsNullOrEmpty(replacementImageInfo.CustomName))
                            {
                            mutableAsset.CalculateDisplayName(replacementImageInfo.CustomName);
                            }
                        });

                LoadThumbnailFromAsset(() => newAsset);
                }
            }

        #region IChangePicture members

        bool IChangePicture.CanReset => ThumbnailType == ThumbnailType.Custom;

        /// <summary>
        /// Puts back the saved original poster as the generated thumbnail, then forgets the
        /// original and returns to the default poster type. The image is read inside the using
        /// block, before SetOriginalThumbnail runs, so it is still valid when copied.
        /// </summary>
        void IChangePicture.Reset()
            {
            lock (ThumbnailLocker)
                {
                using (var asset = GetOriginalThumbnail())
                    {
                    SetThumbnail(asset?.Image);
                    SetOriginalThumbnail(null);
                    }
                ThumbnailType = ThumbnailType.Default;
                }
            }
        #endregion

        #region IWebObjectPreview members
        IWebObjectPreviewState IWebObjectPreview.GetState()
            {
            return new PreviewState(this);
            }

        #endregion

        protected override TimeLayerContextModel CreateTimeLayerContextModel()
            {
            return new VideoTimeLayerContextModel();
            }

        public void OnGotFocus()
            {
            HookTimelineEvents();
            }

        public void OnLostFocus()
            {
            UnhookTimelineEvents();
            }

        #region IPlayerProgress

        ProgressCounts IPlayerProgress.GetProgressStepCounts(IPlayerServiceState service)
            {
            return new ProgressCounts
                       {
                       AdditionalStepCounts = PlayerUtils.GetVideoStepCount(service)
                       };
            }

        #endregion

        #region IStageWebObject

        string IStageWebObject.UniqueKey => UniqueKey;

        TimeSpan IStageWebObject.Duration => TimeSpan.FromMilliseconds(Duration);

        TimeSpan IStageWebObject.SlideDuration => TimeSpan.FromMilliseconds(RootTimeParent.TotalDuration);

        Rectangle IStageWebObject.Bounds => Rectangle.Round(Location);

        public string BaseIndexFileName => null;

        string IStageWebObject.GetPublishCacheKey(IPlayerService playerService)
            {
            return GetPublishCacheKey(playerService, UniqueKey + VersionKey);
            }

        void IStageWebObject.AddTimelineEvents(IPlayerService service, IPlayerTimeline timeline, bwStageObject webStageObject)
            {
            base.AddPlayerEventsCore(service, timeline, webStageObject);
            }

        #endregion

        #region IWebObject

        IImageContainer IWebObject.Thumbnail => GetThumbnail();

        bool IWebObject.UsesEmbedCode => WebObject.GetUsesEmbedCode(Url);

        #endregion

        #region IWebObjectData

        string IWebObjectData.Url
            {
            get { return Url; }
            set { Url = value; }
            }
        VideoDisplayMode IWebObjectData.VideoDisplayMode
            {
            get { return VideoDisplayMode; }
            set { VideoDisplayMode = value; }
            }
        PlayMovie IWebObjectData.LoadMode
            {
            get { return Play; }
            set { Play = value; }
            }
        BrowserControls IWebObjectData.BrowserControls
            {
            get { return BrowserControls; }
            set { BrowserControls = value; }
            }
        BrowserWindowSize IWebObjectData.BrowserWindowSize
            {
            get { return BrowserWindowSize.SameAsMovie; }
            set { }
            }
        Size IWebObjectData.CustomWindowSize
            {
            get { return Size.Empty; }
            set { }
            }
        /// <summary>
        /// A null start time is ignored. Non-null values are truncated to whole milliseconds.
        /// </summary>
        TimeSpan? IWebObjectData.StartTime
            {
            get { return TimeSpan.FromMilliseconds(StartTime); }
            set
                {
                if (value.HasValue)
                    StartTime = (int)value.Value.TotalMilliseconds;
                }
            }

        public bool ScaleToFitSlide
            {
            get { return false; }
            set { }
            }
        #endregion

        #region ClosedCaptions
        /// <summary>
        /// Captions follow a media swap when the shape had none before, or when its captions were
        /// the old media's own. Captions the user attached separately are kept.
        /// </summary>
        protected override void OnAssetChanging(IAsset oldAsset, IAsset newAsset)
            {
            base.OnAssetChanging(oldAsset, newAsset);
            IClosedCaptionedVideo ccMedia = this;
            if (ccMedia != null)
                {
                var newMediaAsset = newAsset as IMediaAsset;
                if (newMediaAsset != null)
                    {
                    if (oldAsset == null ||
                        ((oldAsset as IMediaAsset)?.HasClosedCaptions == true && (oldAsset as IMediaAsset).ClosedCaptionsAsset == ccMedia.ClosedCaptionsAsset))
                        {
                        ccMedia.ClosedCaptionsAsset = newMediaAsset.ClosedCaptionsAsset;
                        }
                    }
                }
            }

        public IAsset ClosedCaptionsAsset
            {
            get
                {
                if (Assets == null)
                    {
                    return null;
                    }
                return closedCaptionsAsset ?? (closedCaptionsAsset = Assets.FindAsset(Model.ClosedCaptionsAssetGuid));
                }
            // An undo step is registered before the comparison, so redundant assignments still
            // record history. A change notification is always sent.
            set
                {
                this.RegisterUndo(oldValue => (this as IClosedCaptionedMedia<IClosedCaptionedVideo>).ClosedCaptionsAsset = oldValue,
                    value, Resources.SetClosedCaptionsAssetTransactionName);
                if ((this as IClosedCaptionedMedia<IClosedCaptionedVideo>).ClosedCaptionsAsset != value)
                    {
                    closedCaptionsAsset = value;
                    Model.ClosedCaptionsAssetGuid = closedCaptionsAsset?.Guid ?? Guid.Empty;
                    MakeDirty();
                    }
                else if (Model.ClosedCaptionsAssetGuid != Guid.Empty && value == null)
                    {
                    Model.ClosedCaptionsAssetGuid = Guid.Empty;
                    MakeDirty();
                    }
                NotifyClosedCaptionsChanged();
                }
            }

        protected override IEnumerable<ITranslationUnit> GetTranslationItemsForTarget(TranslationTarget target)
            {
            var fromBase = base.GetTranslationItemsForTarget(target);

            var captions = ClosedCaptionsAssetHelper.GetTranslationItems(this, UniqueKey, DisplayName, ClosedCaptionsAsset, "Captions");

            return fromBase.Concat(captions);
            }

        #endregion

        private void NotifyClosedCaptionsChanged()
            {
            ApplicationDispatcher.Messages.Dispatch(new ClosedCaptionsChanged(this));
            }

        CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.CaptionableMediaAsset => new CaptionableMediaAsset(Asset);
        bool IClosedCaptionedMedia<IClosedCaptionedVideo>.SupportsImportedClosedCaptions =>
            !IsWebObject && Mode != VideoMode.SWFInlineSWF && Asset is IVideoAsset && HasAsset;

        #region IDialConversionMetaData

        bool IDialConversionMetaData.CanConvertToDial => false;

        #endregion

        // Clippy copy
        public override bool AddToClipboardData(IDataObject data)
            {
            if (Asset != null)
                {
                data.SetData(DataFormats.FileDrop, new[] { Asset.WorkingFilename });
                return true;
                }
            return base.AddToClipboardData(data);
            }

        public override XElement CreateXElement(IXWriter writer, XName name = null)
            {
            XElement element = base.CreateXElement(writer, name);
            if (Asset?.AssetType.IsWebmAndIsSupported() == true)
                {
                writer.AddFeatureReference(ManifestFeatures.WebMSupport.FeatureName);
                }
            // The experiment runs only for the exact Video type. It compares a copy rebuilt from
            // the written element.
            if (writer.CanRunExperiment(Features.ScientistVideos))
                {
                // Don't run for other subtypes
                if (GetType() == typeof(Video))
                    {
                    var testObject = CreateScientistVideo(element);
                    VideosExperiment.Run(this, testObject, element);
                    }
                }

            return element;
            }

        private IVideoShape CreateScientistVideo(XElement element)
            {
            using (var streamingContext = new EmptyStreamingContext(false))
                {
                return new Zaldaren.Design.Shapes.Controls.Video(element, streamingContext);
                }
            }

        protected class VideoPublishArgs : Zaldaren.Design.Video.Publish.VideoPublishArgs
        {
            private readonly IVideoShape _videoShape;

            private readonly ObjectDataEventArgs2 _args;

            public override bwObjectData GetDefaultObjectData()
            {
                return _videoShape.CreateObjectDataInstanceCore(_args);
            }

            internal protected VideoPublishArgs(IVideoShape videoShape, ObjectDataEventArgs2 e)
            {
                _videoShape = videoShape;
                _args = e;
                if (e != null)
                {
                    StageObject = e.StageObj;
                }
            }
        }

        #region Preview State

        private sealed class PreviewState : IWebObjectPreviewState
            {
            private readonly IVideoShape video;
            private LocalWebFiles localWebFiles;

            public PreviewState(IVideoShape video)
                {
                this.video = video;
                }
            RectangleF IWebObjectPreviewState.Bounds => video.Location;

            bool IWebObjectPreviewState.ShowControls => video.ShowControls && !video.IsWebObject;

            public BrowserWindowType BrowserWindowType => BrowserWindowType.Same;

            /// <summary>
            /// Each read writes a fresh set of local preview files. They are deleted when
            /// previewing ends.
            /// </summary>
            string IWebObjectPreviewState.Url
                {
                get
                    {
                    // Set the paths
                    var isAS3Player = (video.Asset as IVideoAsset)?.ASVersion == ASVersion.AS3 ||
                                      video.VideoSourceType == VideoSourceType.Youtube;
                    localWebFiles = LocalWebFiles.Create(
                        video.EmbedCode, video.Url, video.MovieSize, new SizeF(video.Width, video.Height),
                        video.MovieDuration, video.ShowControls, video.Play, isAS3Player, !video.IsWebObject);

                    return localWebFiles.HtmlFilePath;
                    }
                }

            bool IWebObjectPreviewState.Previewing
                {
                get { return video.Previewing; }
                set
                    {
                    video.Previewing = value;
                    if (!value && localWebFiles != null)
                        {
                        localWebFiles.Delete();
                        }
                    }
                }
            }

        #endregion

        void IShape.AddHistory(string actionName)
            {
            this.AddHistory(actionName);
            }
        }
    }
