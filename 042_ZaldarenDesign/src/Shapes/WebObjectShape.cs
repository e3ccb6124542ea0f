using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// A slide object that shows a web page: an address, embed code or a local page (whose folder is
/// packed into a project asset). On the stage it shows a thumbnail of the page (kept as the
/// shape's image asset) or a placeholder; the player shows the page in the slide or opens it in a
/// new browser window.
/// </summary>
[Serializable]
public class WebObjectShape : Shape, IWebObjectShape, IStageWebObject
{
    public const string LocalName = "web";

    private static class SerializationConstants
    {
        public const string Url = "url";
        public const string DisplayMode = "display";
        public const string LoadMode = "load";
        public const string BrowserControls = "controls";
        public const string BrowserWindowSize = "window";
        public const string CustomWidth = "customW";
        public const string CustomHeight = "customH";
        public const string StartTime = "start";
        public const string ScaleToFitSlide = "scaleToFit";
        public const string ThumbnailType = "thumbType";
        public const string LocalFilesAsset = "localFilesG";
    }

    private readonly WebObject webObject = new();
    private ThumbnailType thumbnailType = ThumbnailType.Internal;
    private Guid localFilesAssetGuid;
    private Image? originalThumbnail;

    /// <summary>
    /// True when the address changed since the thumbnail was taken, so the thumbnail no longer
    /// shows the page.
    /// </summary>
    protected bool _thumbnaildirty;

    [NonSerialized]
    private bool previewing;

    public WebObjectShape()
    {
    }

    public WebObjectShape(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public WebObjectShape(WebObjectShape other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        CopySettings(other.webObject, webObject);
        webObject.Url = other.webObject.Url;
        thumbnailType = other.thumbnailType;
        localFilesAssetGuid = other.localFilesAssetGuid;
        _thumbnaildirty = other._thumbnaildirty;
    }

    protected WebObjectShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override XName XName => LocalName;

    protected override Type LayerType => typeof(WebObjectLayer);

    public override string PluralTriggerDescription => Zaldaren.Design.Properties.Resources.TheWebObjects;

    protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.WebObject;

    /// <summary>The name the player and the placeholder show for this kind of object.</summary>
    public virtual string WebObjectTypeName => Zaldaren.Resources.Properties.Resources.WebObject;

    /// <summary>
    /// The page the player opens; null for a plain address or embed code, which need no page of
    /// their own.
    /// </summary>
    public virtual string? BaseIndexFileName => null;

    public string Url
    {
        get => webObject.Url;
        set
        {
            if (string.Equals(webObject.Url, value, StringComparison.Ordinal))
            {
                return;
            }

            AddHistory(Zaldaren.Design.Properties.Resources.WebObject);
            // The web object zips a local page's folder when the address points at one; the
            // archive is kept as a project asset so it is saved with the project.
            webObject.Url = value;
            localFilesAssetGuid = string.IsNullOrEmpty(webObject.ZippedLocalFiles)
                ? Guid.Empty
                : Project?.Assets.CreateAsset(webObject.ZippedLocalFiles)?.Guid ?? Guid.Empty;
            _thumbnaildirty = true;
            MakeDirty(true);
        }
    }

    public VideoDisplayMode VideoDisplayMode
    {
        get => webObject.VideoDisplayMode;
        set => SetSetting(webObject.VideoDisplayMode, value, v => webObject.VideoDisplayMode = v);
    }

    public PlayMovie LoadMode
    {
        get => webObject.LoadMode;
        set => SetSetting(webObject.LoadMode, value, v => webObject.LoadMode = v);
    }

    public BrowserControls BrowserControls
    {
        get => webObject.BrowserControls;
        set => SetSetting(webObject.BrowserControls, value, v => webObject.BrowserControls = v);
    }

    public BrowserWindowSize BrowserWindowSize
    {
        get => webObject.BrowserWindowSize;
        set => SetSetting(webObject.BrowserWindowSize, value, v => webObject.BrowserWindowSize = v);
    }

    /// <summary>The size of the browser window the page opens in when it is custom.</summary>
    public Size BrowserSize
    {
        get => webObject.CustomWindowSize;
        set => SetSetting(webObject.CustomWindowSize, value, v => webObject.CustomWindowSize = v);
    }

    public Size CustomWindowSize
    {
        get => BrowserSize;
        set => BrowserSize = value;
    }

    public TimeSpan? StartTime
    {
        get => webObject.StartTime;
        set => SetSetting(webObject.StartTime, value, v => webObject.StartTime = v);
    }

    public bool ScaleToFitSlide
    {
        get => webObject.ScaleToFitSlide;
        set => SetSetting(webObject.ScaleToFitSlide, value, v => webObject.ScaleToFitSlide = v);
    }

    public ThumbnailType ThumbnailType
    {
        get => thumbnailType;
        set => SetSetting(thumbnailType, value, v => thumbnailType = v);
    }

    public bool IsThumbnailDirty => _thumbnaildirty;

    public bool Previewing
    {
        get => previewing;
        set => previewing = value;
    }

    /// <summary>
    /// The picture of the page shown on the stage, read from the shape's image asset; setting it
    /// stores a new asset and marks the thumbnail as current.
    /// </summary>
    public virtual Image? Thumbnail
    {
        get
        {
            if (webObject.Thumbnail is null && Asset is { } asset)
            {
                using var container = asset.GetImage();
                if (container?.Image is { } image)
                {
                    webObject.Thumbnail = new Bitmap(image);
                }
            }

            return webObject.Thumbnail;
        }
        set
        {
            if (ReferenceEquals(webObject.Thumbnail, value))
            {
                return;
            }

            // The first thumbnail of the object is kept as its original.
            if (originalThumbnail is null && value is not null)
            {
                originalThumbnail = new Bitmap(value);
            }

            Asset = value is null ? null : Project?.Assets.CreateAsset(value);
            webObject.Thumbnail = value is null ? null : new Bitmap(value);
            _thumbnaildirty = false;
            MakeDirty(true);
        }
    }

    public Image? OriginalThumbnail => originalThumbnail ?? Thumbnail;

    public string ZippedLocalFiles
    {
        get
        {
            if (string.IsNullOrEmpty(webObject.ZippedLocalFiles) && localFilesAssetGuid != Guid.Empty &&
                Project?.Assets.FindAsset(localFilesAssetGuid) is { } asset)
            {
                webObject.ZippedLocalFiles = asset.WorkingFilename;
            }

            return webObject.ZippedLocalFiles;
        }
    }

    public bool UsesEmbedCode => webObject.UsesEmbedCode;

    IImageContainer IWebObject.Thumbnail => new CachedImageContainer(Thumbnail, true);

    string IStageWebObject.UniqueKey => UniqueKey;

    TimeSpan IStageWebObject.Duration => TimeSpan.FromMilliseconds(Duration);

    TimeSpan IStageWebObject.SlideDuration => TimeSpan.FromMilliseconds(RootTimeParent?.TotalDuration ?? Duration);

    Rectangle IStageWebObject.Bounds => Rectangle.Round(Location);

    /// <summary>
    /// Places the object on the slide at the preferred size, in the middle of the stage.
    /// </summary>
    public void Initialize(ISlideBase slide, string webObjectWebObjectUrl, Size preferredSize)
    {
        Initialize(slide);
        Url = webObjectWebObjectUrl;
        _thumbnaildirty = true;
        Width = preferredSize.Width;
        Height = preferredSize.Height;
        Center();
        SelectOnly(ShapeSelectionReason.Added);
    }

    /// <summary>
    /// Puts the object in the placeholder's place.
    /// </summary>
    public void Initialize(IPlaceholder placeHolder, string webObjectUrl)
    {
        Initialize(placeHolder);
        Url = webObjectUrl;
        _thumbnaildirty = true;
    }

    /// <summary>
    /// The address a preview opens: embed code and local pages are written to a temporary folder
    /// (returned in folderToDelete, for the caller to delete), other addresses are opened as they
    /// are.
    /// </summary>
    public virtual string GetUrlForPreview(out string folderToDelete)
    {
        folderToDelete = null;

        if (UsesEmbedCode)
        {
            var files = LocalWebFiles.Create(Url, System.Drawing.Size.Round(Location.Size));
            folderToDelete = files.DirectoryPath;
            return files.HtmlFilePath;
        }

        var zippedLocalFiles = ZippedLocalFiles;
        if (!string.IsNullOrEmpty(zippedLocalFiles))
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            if (WebObject.UnZipLocalFilesToFolder(zippedLocalFiles, folder))
            {
                folderToDelete = folder;
                return Path.Combine(folder, Path.GetFileName(Url));
            }
        }

        return Url;
    }

    /// <summary>
    /// Draws the thumbnail into destRect, or the placeholder when there is none.
    /// </summary>
    public void PaintThumbnail(Graphics graphics, RectangleF destRect)
    {
        if (Thumbnail is { } thumbnail)
        {
            graphics.DrawImage(thumbnail, destRect);
        }
        else
        {
            WebObjectPainter.PaintWebObjectPlaceholder(graphics, destRect, Url, true);
        }
    }

    IWebObjectPreviewState IWebObjectPreview.GetState() => new PreviewState(this);

    public override List<Guid> GetAssetGuids()
    {
        var guids = base.GetAssetGuids();
        if (localFilesAssetGuid != Guid.Empty)
        {
            guids.Add(localFilesAssetGuid);
        }

        return guids;
    }

    public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
        base.UpdateAsset(oldAssetGuid, newAsset);
        if (localFilesAssetGuid == oldAssetGuid && newAsset is not null)
        {
            localFilesAssetGuid = newAsset.Guid;
            webObject.ZippedLocalFiles = null;
        }
    }

    public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        base.ReplaceAsset(replacementAssetInfo);
        if (localFilesAssetGuid == replacementAssetInfo.OldAsset.Guid)
        {
            localFilesAssetGuid = replacementAssetInfo.NewAsset.Guid;
            webObject.ZippedLocalFiles = null;
        }
    }

    public override void AddAssetReference(IAssetUsageCalculator calculator)
    {
        base.AddAssetReference(calculator);
        if (localFilesAssetGuid != Guid.Empty)
        {
            calculator.AddReference(this, localFilesAssetGuid);
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute(SerializationConstants.Url, Url ?? string.Empty));
        xelement.Add(EnumValue.ToXAttribute(SerializationConstants.DisplayMode, VideoDisplayMode));
        xelement.Add(EnumValue.ToXAttribute(SerializationConstants.LoadMode, LoadMode));
        xelement.Add(EnumValue.ToXAttribute(SerializationConstants.BrowserControls, BrowserControls));
        xelement.Add(EnumValue.ToXAttribute(SerializationConstants.BrowserWindowSize, BrowserWindowSize));
        xelement.Add(new XAttribute(SerializationConstants.CustomWidth, BrowserSize.Width));
        xelement.Add(new XAttribute(SerializationConstants.CustomHeight, BrowserSize.Height));
        if (StartTime is { } startTime)
        {
            xelement.Add(new XAttribute(SerializationConstants.StartTime, (int)startTime.TotalMilliseconds));
        }

        xelement.Add(new XAttribute(SerializationConstants.ScaleToFitSlide, ScaleToFitSlide));
        xelement.Add(EnumValue.ToXAttribute(SerializationConstants.ThumbnailType, ThumbnailType));
        if (localFilesAssetGuid != Guid.Empty)
        {
            xelement.Add(new XAttribute(SerializationConstants.LocalFilesAsset, localFilesAssetGuid));
            writer.AddMediaReference(localFilesAssetGuid);
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Read into the web object directly, so loading zips no local folder again.
        webObject.Url = (string)xelement.Attribute(SerializationConstants.Url);
        if (xelement.HasAttribute(SerializationConstants.DisplayMode))
        {
            webObject.VideoDisplayMode = xelement.Attribute<VideoDisplayMode>(SerializationConstants.DisplayMode);
        }

        if (xelement.HasAttribute(SerializationConstants.LoadMode))
        {
            webObject.LoadMode = xelement.Attribute<PlayMovie>(SerializationConstants.LoadMode);
        }

        if (xelement.HasAttribute(SerializationConstants.BrowserControls))
        {
            webObject.BrowserControls = xelement.Attribute<BrowserControls>(SerializationConstants.BrowserControls);
        }

        if (xelement.HasAttribute(SerializationConstants.BrowserWindowSize))
        {
            webObject.BrowserWindowSize = xelement.Attribute<BrowserWindowSize>(SerializationConstants.BrowserWindowSize);
        }

        webObject.CustomWindowSize = new Size(
            (int?)xelement.Attribute(SerializationConstants.CustomWidth) ?? 0,
            (int?)xelement.Attribute(SerializationConstants.CustomHeight) ?? 0);
        webObject.StartTime = (int?)xelement.Attribute(SerializationConstants.StartTime) is { } start
            ? TimeSpan.FromMilliseconds(start)
            : null;
        webObject.ScaleToFitSlide = (bool?)xelement.Attribute(SerializationConstants.ScaleToFitSlide) ?? false;
        if (xelement.HasAttribute(SerializationConstants.ThumbnailType))
        {
            thumbnailType = xelement.Attribute<ThumbnailType>(SerializationConstants.ThumbnailType);
        }

        localFilesAssetGuid = (Guid?)xelement.Attribute(SerializationConstants.LocalFilesAsset) ?? Guid.Empty;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("weburl", Url);
        info.AddValue("webdisplay", VideoDisplayMode);
        info.AddValue("webload", LoadMode);
        info.AddValue("webcontrols", BrowserControls);
        info.AddValue("webwindow", BrowserWindowSize);
        info.AddValue("webcustomsize", BrowserSize);
        info.AddValue("webstart", StartTime);
        info.AddValue("webscale", ScaleToFitSlide);
        info.AddValue("webthumbtype", ThumbnailType);
        info.AddValue("weblocalfiles", localFilesAssetGuid);
        info.AddValue("webthumbdirty", _thumbnaildirty);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        switch (entry.Name)
        {
            case "weburl":
                webObject.Url = (string)entry.Value;
                return true;
            case "webdisplay":
                webObject.VideoDisplayMode = (VideoDisplayMode)entry.Value;
                return true;
            case "webload":
                webObject.LoadMode = (PlayMovie)entry.Value;
                return true;
            case "webcontrols":
                webObject.BrowserControls = (BrowserControls)entry.Value;
                return true;
            case "webwindow":
                webObject.BrowserWindowSize = (BrowserWindowSize)entry.Value;
                return true;
            case "webcustomsize":
                webObject.CustomWindowSize = (Size)entry.Value;
                return true;
            case "webstart":
                webObject.StartTime = (TimeSpan?)entry.Value;
                return true;
            case "webscale":
                webObject.ScaleToFitSlide = (bool)entry.Value;
                return true;
            case "webthumbtype":
                thumbnailType = (ThumbnailType)entry.Value;
                return true;
            case "weblocalfiles":
                localFilesAssetGuid = (Guid)entry.Value;
                webObject.ZippedLocalFiles = null;
                return true;
            case "webthumbdirty":
                _thumbnaildirty = (bool)entry.Value;
                // The cached image is read again from the (restored) asset.
                webObject.Thumbnail = null;
                return true;
        }

        return false;
    }

    string IStageWebObject.GetPublishCacheKey(IPlayerService playerService) =>
        GetPublishCacheKey(playerService, UniqueKey + VersionKey);

    void IStageWebObject.AddTimelineEvents(IPlayerService service, IPlayerTimeline timeline, bwStageObject webStageObject) =>
        base.AddPlayerEventsCore(service, timeline, webStageObject);

    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide) =>
        WebObjectPublisher.CreateStageObject(service, this, GetDepth(), ScaleToFitSlide, OverrideDrawingTheme(slide.DrawingTheme));

    protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e) =>
        WebObjectPublisher.CreateObjectData(e, this, WebObjectTypeName, e.Service.PublishSettings.JpegQuality);

    protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj) =>
        WebObjectPublisher.AddTimelineEvents(service, timeLine, this, stageObj);

    protected override void DisposeManagedResources()
    {
        webObject.Dispose();
        originalThumbnail?.Dispose();
        originalThumbnail = null;
        base.DisposeManagedResources();
    }

    private static void CopySettings(IWebObjectData source, IWebObjectData target)
    {
        target.VideoDisplayMode = source.VideoDisplayMode;
        target.LoadMode = source.LoadMode;
        target.BrowserControls = source.BrowserControls;
        target.BrowserWindowSize = source.BrowserWindowSize;
        target.CustomWindowSize = source.CustomWindowSize;
        target.StartTime = source.StartTime;
        target.ScaleToFitSlide = source.ScaleToFitSlide;
    }

    /// <summary>
    /// Changes a setting with an undo step, when the value differs.
    /// </summary>
    private void SetSetting<T>(T current, T value, Action<T> set)
    {
        if (EqualityComparer<T>.Default.Equals(current, value))
        {
            return;
        }

        AddHistory(Zaldaren.Design.Properties.Resources.WebObject);
        set(value);
        MakeDirty(true);
    }

    /// <summary>
    /// The preview of the object: in the slide's bounds, with or without the browser's controls,
    /// in a new window when the object opens in one.
    /// </summary>
    private sealed class PreviewState : IWebObjectPreviewState
    {
        private readonly WebObjectShape shape;
        private string? folderToDelete;

        public PreviewState(WebObjectShape shape)
        {
            this.shape = shape;
        }

        public RectangleF Bounds => shape.Location;

        public bool ShowControls => shape.BrowserControls != BrowserControls.NoControls;

        public BrowserWindowType BrowserWindowType =>
            shape.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow ? BrowserWindowType.New : BrowserWindowType.Current;

        public string Url
        {
            get
            {
                DeleteFolder();
                return shape.GetUrlForPreview(out folderToDelete);
            }
        }

        public bool Previewing
        {
            get => shape.Previewing;
            set
            {
                shape.Previewing = value;
                if (!value)
                {
                    DeleteFolder();
                }
            }
        }

        private void DeleteFolder()
        {
            if (!string.IsNullOrEmpty(folderToDelete))
            {
                DirectoryUtils.TryDeleteDirectory(folderToDelete);
                folderToDelete = null;
            }
        }
    }
}
