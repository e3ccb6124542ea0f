/*
 * Turns a stage web object into player objects while publishing. CreateStageObject picks a live
 * web object, a thumbnail image or nothing, based on the display mode, load mode, preview state
 * and MP4 output. AddTimelineEvents applies the same mode choice, so that a new window set to load
 * automatically is opened from the timeline instead. CreateObjectData renders or reuses a
 * thumbnail and saves it as an image asset. The IPlayerService is shared throughout: its flags
 * steer each decision, its Transparent flag is set here, and each generated or copied file is
 * registered through AddFile so it is included in the output. GetUrl resolves the address from
 * embed code, zipped local files or the plain URL.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Mobile;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Windows.Forms.Publishing;

using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

/// <summary>
/// Publishes web objects to the player.
/// </summary>
public static class WebObjectPublisher {
    /// <summary>
    /// Creates the stage object.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <param name="webObject">The web object.</param>
    /// <param name="depth">The depth.</param>
    /// <param name="scale">if set to <c>true</c> [scale].</param>
    public static bwStageObject CreateStageObject(IPlayerService service, IStageWebObject webObject, int depth, bool scale, DrawingTheme? drawingTheme = null) {
        // The object stays null for any display mode other than the two handled below, and for a
        // new-window object whose load mode matches neither branch.
        bwStageObject stageObj = null;

        // MP4 output forces in-slide handling, so AddTimelineEvents has to make the same override
        // to stay consistent with the object created here.
        VideoDisplayMode videoDisplayMode = service.MP4 ? VideoDisplayMode.InSlide : webObject.VideoDisplayMode;

        switch (videoDisplayMode) {
            case VideoDisplayMode.InSlide:
                // NOTE: Once a web object is used the background must always be transparent (not just for single web object view).
                service.Transparent = true;

                // A preview or MP4 output gets a static image, whose picture is supplied later by
                // CreateObjectData. Only real publishing gets a live web object.
                if (service.Previewing || service.MP4) {
                    // Create image stageObj with the thumbnail.
                    stageObj = new bwObjImage(drawingTheme) { ZoomType = eImageZoomType.none };
                }
                else {
                    // GetUrl can extract files, register them with the service, or throw when
                    // embed HTML cannot be produced.
                    string url = GetUrl(service, webObject);
                    stageObj = new bwWebObject(drawingTheme) {
                        ShouldScale = scale,
                        Url = url,
                        Html5Url = url,
                        AltText = webObject.AltText,
                        LoadType = webObject.LoadMode == PlayMovie.WhenClicked ? eLoadType.onclick : eLoadType.auto
                    };
                }
                break;
            case VideoDisplayMode.InNewBrowserWindow:
                if (webObject.LoadMode == PlayMovie.WhenClicked) {
                    // A clickable image stands in for the page. Its release event carries the
                    // open-URL action, so the window opens only on click.
                    stageObj = new bwObjImage { ZoomType = eImageZoomType.none };
                    var evtRelease = new bwEvtRelease();
                    var evtOpenUrl = GetOpenUrlAction(webObject, GetUrl(service, webObject));

                    evtRelease.AddAction(evtOpenUrl);
                    stageObj.AddEvent(evtRelease);
                }
                if (webObject.LoadMode == PlayMovie.Automatically) {
                    // done on timeline, when the slide loads.
                    stageObj = null;
                }
                break;
        }


        // Position, size, depth and hand cursor are applied only once an object exists. The Id
        // ties it to the web object's UniqueKey, which is also used for the hot sprite index.
        if (stageObj is not null) {
            stageObj.Id = webObject.UniqueKey;
            stageObj.XPos = webObject.Bounds.Left;
            stageObj.YPos = webObject.Bounds.Top;
            stageObj.Width = webObject.Bounds.Width;
            stageObj.Height = webObject.Bounds.Height;
            stageObj.Depth = depth;
            stageObj.UseHandCursor = true;
        }

        return stageObj;
    }

    /// <summary>
    /// Creates the object data.
    /// </summary>
    /// <param name="e">The e.</param>
    /// <param name="webObject">The web object.</param>
    public static bwObjectData? CreateObjectData(ObjectDataEventArgs2 e, IStageWebObject webObject, string typeName, int jpegQuality) {
        IPlayerService service = e.Service;
        bwStageObject stageObj = e.StageObj;
        var objData = CreateObjectDataCore(e, webObject, typeName, jpegQuality);
        // This tests the object's own display mode, not the MP4-adjusted one. In MP4 output the
        // stage object is an image, so NeedSimpleThumbnail is false and the data is returned as
        // is.
        if (webObject.VideoDisplayMode == VideoDisplayMode.InSlide && !service.Previewing) {
            // A null stage object fails this type test, so the null returned by the core method is
            // passed through unchanged.
            if (NeedSimpleThumbnail(stageObj)) {
                ((bwWebObject)stageObj).ThumbAsset = objData.ImageData.FullAsset;
                // For a live web object the saved image becomes its thumbnail asset, and no
                // separate image data is returned.
                objData = null;
            }
        }
        return objData;
    }

    public static void AddTimelineEvents(IPlayerService service, IPlayerTimeline timeline, IStageWebObject webObject, bwStageObject webStageObject) {
        VideoDisplayMode videoDisplayMode = service.MP4 ? VideoDisplayMode.InSlide : webObject.VideoDisplayMode;
        switch (videoDisplayMode) {
            case VideoDisplayMode.InSlide:
                webObject.AddTimelineEvents(service, timeline, webStageObject);
                break;
            case VideoDisplayMode.InNewBrowserWindow:
                // A null start time counts as zero. For example, 2.5 seconds becomes 2500 ms.
                int startTimeMd = (int)webObject.StartTime.GetValueOrDefault(TimeSpan.Zero).TotalMilliseconds;
                if (webObject.LoadMode == PlayMovie.Automatically) {
                    bwActOpenUrl openUrl = GetOpenUrlAction(webObject, GetUrl(service, webObject));
                    // This is the timeline half of the automatic case for which CreateStageObject
                    // returns null.
                    timeline.AddAction(startTimeMd, openUrl, null);
                }
                if (webObject.LoadMode == PlayMovie.WhenClicked) {
                    // Done in CreateStageObject
                    webObject.AddTimelineEvents(service, timeline, webStageObject);
                }
                break;
        }
    }

    private static bwObjectData? CreateObjectDataCore(ObjectDataEventArgs2 e, IStageWebObject webObject, string typeName, int jpegQuality) {
        IPlayerService service = e.Service;
        bwStageObject stageObj = e.StageObj;

        // No stage object means nothing to draw, for example a new window that opens
        // automatically.
        if (stageObj is null) {
            return null;
        }

        // The container owns the original thumbnail and disposes it at the end of this block, so
        // the image must not outlive it.
        using (var thumbnailContainer = webObject.Thumbnail) {
            var thumbnail = thumbnailContainer?.Image;

            Image retimedThumbnail;
            // A preview always gets a newly painted "unavailable" image, drawn over the thumbnail
            // when there is one. Otherwise the real thumbnail is used, and a gray placeholder is
            // painted only when it is missing. The URL is written on that placeholder except in
            // MP4 output.
            if (service.Previewing) {
                retimedThumbnail = CreateWebObjectUnavailableImage(thumbnail, new Rectangle(0, 0, stageObj.Width, stageObj.Height), typeName);
            }
            else {
                retimedThumbnail = thumbnail ?? CreateWebObjectPlaceholderImage(new Rectangle(0, 0, stageObj.Width, stageObj.Height), webObject.Url, !service.MP4);
            }

            try {
                // Registers the object's key with the hot sprite index before its image data is
                // built.
                stageObj.AddHotSpriteIndex(webObject.UniqueKey, "{empty}");
                return CreateThumbnailObjectData(e, webObject, jpegQuality, retimedThumbnail);
            }
            finally {
                // Only images created in this method are disposed here. The original thumbnail is
                // left for its container to dispose.
                if (!ReferenceEquals(retimedThumbnail, thumbnail)) {
                    retimedThumbnail?.Dispose();
                }
            }
        }
    }

    private static bwObjectData CreateThumbnailObjectData(ObjectDataEventArgs2 e, IStageWebObject webObject, int jpegQuality, Image thumbnail) {
        IPlayerService service = e.Service;
        bwSlide slide = e.Slide.Slide;
        bwStageObject stageObj = e.StageObj;

        // CreatePublishThumbnail always returns a new image, resized or copied, so this block can
        // dispose it without affecting the caller's thumbnail.
        using (Image retimedThumbnail = CreatePublishThumbnail(stageObj, thumbnail)) {
            Size outputImageSize = retimedThumbnail.Size;

            eImageDataType imageType = eImageDataType.normal;

            bool iOS = service.iOS;
            string appThumbnailLocation = service.Html5Folder;
            bool html5 = service.Html5;
            string maskFolder = service.Html5Folder;
            Point slideOffset = Point.Empty;
            Size displaySize = new Size(stageObj.Width, stageObj.Height);
            SizeF maxImageSize = CalculateMaxSize(retimedThumbnail, displaySize);

            // The required area is the overlap of the image and the stage size in each dimension.
            // For example, a 800 by 600 thumbnail on a 640 by 480 object gives 640 by 480.
            var requiredArea = new Size((int)Math.Round((double)Math.Min(retimedThumbnail.Width, stageObj.Width)), (int)Math.Round((double)Math.Min(retimedThumbnail.Height, stageObj.Height)));

            // Besides returning a location, this call reports the image type, the actual size and
            // the HTML5 and mobile file paths through its out and ref arguments. These values
            // decide the branches below.
            string imgLocation = ImagePublisher.SaveImageToFolder(service.Cache, AssetTypeCalculator.ExtractAssetType(retimedThumbnail), 0, retimedThumbnail, webObject.GetPublishCacheKey(service), new DummyPictureFormat(), stageObj.DrawingTheme, service.ContentFolder, Size.Round(maxImageSize), new RectangleF(stageObj.XPos, stageObj.YPos, stageObj.Width, stageObj.Height), jpegQuality, Color.Transparent, false, RectangleF.Empty, out Size actualSize, ref imageType, iOS, html5, false, displaySize, ref maskFolder, ref appThumbnailLocation, ref slideOffset, requiredArea);

            // store image file name used for HTTP current publish.
            string fileNameOnly = string.Empty;
            // For a normal image, only the saved file name is kept, and its path is rebuilt under
            // the content folder.
            if (imageType == eImageDataType.normal) {
                fileNameOnly = Path.GetFileName(imgLocation);
                imgLocation = Path.Combine(service.ContentFolder, fileNameOnly);
            }
            string webImageLocation;
            // Vector data keeps the location returned by the save. Other types are referenced
            // relative to the output, as the content folder name plus the file name.
            switch (imageType) {
                case eImageDataType.vectordata:
                    webImageLocation = imgLocation;
                    break;
                default:
                    webImageLocation = service.ContentFolderName + "/" + fileNameOnly;
                    break;
            }

            var img = new bwImageData() {
                Asset = new bwAsset(assetType: bwAssetType.Image, referenceId: null) {
                    Url = webImageLocation,
                    Width = actualSize.Width,
                    Height = actualSize.Height,
                    ImageType = imageType
                }
            };
            var objectData = new bwObjectData {
                ImageData = img,
                HotlinkId = string.Empty
            };

            // For HTML5, the mask file path written by the save is registered for output. The
            // asset then gets its relative URL, an RLE mask, the stage offsets and a file size,
            // which is 0 when the size cannot be read.
            if (html5) {
                var html5Asset = img.FullAsset;
                service.AddFile(maskFolder);
                html5Asset.Html5Url = service.Html5FolderName + "/" + Path.GetFileName(maskFolder);
                html5Asset.Mask = ImagePublisher.GetRLEMask(maskFolder, null);
                html5Asset.MobileXOffset = stageObj.XOffset;
                html5Asset.MobileYOffset = stageObj.YOffset;
                html5Asset.FileSize = FileHelper.GetFileSizeSafe(maskFolder).GetValueOrDefault();
            }
            // For iOS, the same steps are applied to the mobile thumbnail file that the save
            // reported.
            if (iOS) {
                var mobileAsset = img.FullAsset;
                service.AddFile(appThumbnailLocation);
                mobileAsset.MobileUrl = service.Html5FolderName + "/" + Path.GetFileName(appThumbnailLocation);
                mobileAsset.MobileXOffset = stageObj.XOffset;
                mobileAsset.MobileYOffset = stageObj.YOffset;
                mobileAsset.FileSize = FileHelper.GetFileSizeSafe(appThumbnailLocation).GetValueOrDefault();
            }
            // In a combined output, the alt text becomes a language reference holding JSON-encoded
            // text for each language. Separate folders store the text for the publish language,
            // and any other setting stores the object's own alt text.
            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder) {
                img.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(service, slide, lang => JsonUtils.EncodeVarText(webObject.GetAltTextForLanguage(service, lang)), null);
            }
            else if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders) {
                img.AltText = webObject.GetAltTextForLanguage(service, service.PublishSettings.Language);
            }
            else {
                img.AltText = webObject.AltText;
            }

            return objectData;
        }
    }

    private static bool NeedSimpleThumbnail(bwStageObject stageObject) {
        // Only a live web object uses a resized thumbnail asset. Image stage objects get a full
        // copy and keep their image data.
        return stageObject is bwWebObject;
    }

    private static Image CreatePublishThumbnail(bwStageObject stageObject, Image thumbnail) {
        if (NeedSimpleThumbnail(stageObject)) {
            // The image is resized to exactly the stage size, so the required area computed later
            // equals the stage size.
            return thumbnail.Resize(stageObject.Width, stageObject.Height, System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
        }
        /* Go ahead and make a copy of the thumbnail, as
         * it is used elsewhere and needs to not be disposed.
         */
        return new Bitmap(thumbnail);
    }

    /// <summary>
    /// The image is fitted from a square twice its longest side into a square twice the longest
    /// export side. For example, an 800 by 600 image and a 400 by 300 export give 1600 by 1600 and
    /// 800 by 800. The rounded result caps the saved image size.
    /// </summary>
    private static SizeF CalculateMaxSize(Image thumbnail, Size exportSize) {
        var max = Math.Max(thumbnail.Size.Width, thumbnail.Size.Height);
        var exportMax = Math.Max(exportSize.Width, exportSize.Height);
        var bounds = DrawingHelper.ShrinkImageToFit(new RectangleF(PointF.Empty, new SizeF(max * 2, max * 2)), new RectangleF(PointF.Empty, new SizeF(exportMax * 2, exportMax * 2)), thumbnail);
        return bounds.Size;
    }

    /// <summary>
    /// Creates the embed HTML.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <param name="webObject">The web object.</param>
    /// <returns></returns>
    private static string CreateEmbedHtml(IPlayerService service, IStageWebObject webObject) {
        // The embed page is named after UniqueKey, so each web object writes its own HTML file
        // into the content folder.
        var filename = webObject.UniqueKey + ".html";
        var embedHtmlPublishFilename = Path.Combine(service.ContentFolder, filename);

        // Creating the page and checking that it exists happen in one step. Only an existing file
        // is registered and returned as a relative path.
        if (File.Exists(LocalWebFiles.Create(webObject.Url, false, service.ContentFolder, embedHtmlPublishFilename).HtmlFilePath)) {
            service.AddFile(embedHtmlPublishFilename);

            return service.ContentFolderName + "/" + filename;
        }
        // If the page was not produced, publishing stops here. The exception passes up through
        // GetUrl to CreateStageObject or AddTimelineEvents.
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Gets the open URL action.
    /// </summary>
    /// <param name="webObject">The web object.</param>
    /// <param name="url">The URL being used.</param>
    private static bwActOpenUrl GetOpenUrlAction(IStageWebObject webObject, string url) {
        var action = new bwActOpenUrl(url);
        // The window is always of type New, with the controls and size settings taken from the web
        // object.
        OpenUrl.Populate(action, new WebObjectBrowserOptions(BrowserWindowType.New, webObject.BrowserControls, webObject.BrowserWindowSize, webObject.CustomWindowSize));
        return action;
    }

    /// <summary>
    /// Gets the URL.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <param name="webObject">The web object.</param>
    private static string GetUrl(IPlayerService service, IStageWebObject webObject) {
        // Embed code takes precedence over zipped local files. If neither applies, the stored URL
        // is returned unchanged.
        var url = webObject.Url;
        // embed url
        if (webObject.UsesEmbedCode) {
            url = CreateEmbedHtml(service, webObject);
        }
        // local url files to copy
        else if (!string.IsNullOrEmpty(webObject.ZippedLocalFiles) && File.Exists(webObject.ZippedLocalFiles)) {
            // Find or create local folder
            var webObjectsContentFolder = Path.Combine(service.ContentFolder, "WebObjects");
            var folderName = webObject.UniqueKey;
            var contentSubFolder = Path.Combine(webObjectsContentFolder, folderName);
            // The URL is relative to the output. For folder name F and key K, it becomes
            // "F/WebObjects/K", with the start page appended below when one is found.
            url = service.ContentFolderName + "/WebObjects/" + folderName;

            // Files are extracted only when the folder is missing, so later calls for the same key
            // reuse the existing files.
            if (!Directory.Exists(contentSubFolder)) {
                // Static file web object.
                WebObject.UnZipLocalFilesToFolder(webObject.ZippedLocalFiles, contentSubFolder);
            }

            // Mark to copy by service.
            var localFiles = Directory.GetFiles(contentSubFolder, "*.*", SearchOption.AllDirectories);
            // Every extracted file is registered on every call, including files in nested
            // subfolders.
            foreach (var file in localFiles) {
                service.AddFile(file);
            }

            // With no start page found, the URL points at the folder itself.
            string startPageFileName = DirectoryUtils.GetIndexFileNameFromDirectory(contentSubFolder, webObject.BaseIndexFileName);
            if (!string.IsNullOrEmpty(startPageFileName)) {
                url += "/" + startPageFileName;
            }
        }

        return url;
    }

    private static Image CreateWebObjectUnavailableImage(Image? thumbnail, Rectangle bounds, string typeName) {
        // The bitmap is given the width and height of bounds. The painter uses the full bounds
        // rectangle for its overlay.
        var retVal = new Bitmap(bounds.Width, bounds.Height);
        bool keepImage = false;
        try {
            using (var g = Graphics.FromImage(retVal)) {
                WebObjectPainter.PaintWebObjectUnavailable(thumbnail, bounds, typeName, g);
            }
            keepImage = true;
            return retVal;
        }
        finally {
            // The bitmap is disposed only if painting threw. On success, ownership passes to the
            // caller.
            if (!keepImage) {
                retVal.Dispose();
            }
        }
    }

    private static Image CreateWebObjectPlaceholderImage(Rectangle bounds, string url, bool includeUrl) {
        var retVal = new Bitmap(bounds.Width, bounds.Height);
        bool keepImage = false;
        try {
            using (var g = Graphics.FromImage(retVal)) {
                // Alpha 1 makes the placeholder fully opaque in the saved image.
                WebObjectPainter.PaintWebObjectPlaceholder(g, bounds, url, includeUrl, alpha: 1);
            }
            keepImage = true;
            return retVal;
        }
        finally {
            // Same ownership rule: the bitmap is disposed only on failure.
            if (!keepImage) {
                retVal.Dispose();
            }
        }
    }

    /// <summary>
    /// Carries the web object's browser settings to OpenUrl.Populate. The window type and window
    /// size are set only through the constructor, while Action and WindowSize are left at their
    /// defaults.
    /// </summary>
    private sealed class WebObjectBrowserOptions : IBrowserOptions, ICloneable {
        public BrowserWindowType BrowserWindowType { get; }
        public BrowserControls BrowserControls { get; set; }
        public BrowserWindowSize BrowserWindowSize { get; }
        public Size CustomWindowSize { get; set; }
        public BrowserWindowType Action { get; set; }
        public BrowserWindowSize WindowSize { get; set; }
        public WebObjectBrowserOptions(BrowserWindowType browserWindowType, BrowserControls browserControls, BrowserWindowSize browserWindowSize, Size customWindowSize) {
            this.BrowserWindowType = browserWindowType;
            this.BrowserControls = browserControls;
            this.BrowserWindowSize = browserWindowSize;
            this.CustomWindowSize = customWindowSize;
        }
        public object DeepClone(IBrowserOptions browserOptions) => ObjectCloner.Clone(browserOptions);
        /// <summary>
        /// XML serialization is not supported for these options, and this call always throws.
        /// </summary>
        public XElement CreateXElement(global::Zaldaren.Runtime.Serialization.IXWriter writer, XName name) { throw new NotSupportedException(); }
        /// <summary>
        /// Both cloning paths delegate to ObjectCloner. Clone copies this instance, and DeepClone
        /// copies the options it is given.
        /// </summary>
        public object Clone() => ObjectCloner.Clone(this);
    }
}
