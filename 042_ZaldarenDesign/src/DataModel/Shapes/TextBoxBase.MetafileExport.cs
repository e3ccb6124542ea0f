/*
 * Exports a text box for publishing as vector data, SWF, EMF or HTML5 images, and reuses cached
 * results where it can. ExportMetafile handles vector stage objects itself. It builds the shape's
 * fill either from vector data or from an image made by ExportEmf, then attaches text data. Text
 * with identical content and layout shares one text id through a hashed key. Other stage objects
 * go straight to ExportEmf, which first tries to restore SWF and PNG files from the publish cache,
 * and otherwise renders meta sources, writes hot-link files and fills the cache. The offset
 * helpers place text according to its direction, the paint handler recovers alpha by rendering
 * twice, and GetTextFromAdornment picks the text shown for a state adornment.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using BufferedGraphicsContext = Zaldaren.Drawing.BufferedGraphicsContext;
using Layout = Zaldaren.Model.Layout;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, ITextBoxBase where TModel : TextBoxBaseShapeModel, new()
    {
        #region Public Methods

        /// <summary>
        /// Returns the bounds the exported content occupies. Vector stage objects get vector data
        /// with image and text entries, and every other stage object is rendered through ExportEmf.
        /// </summary>
        public RectangleF ExportMetafile(bwSlideBase slide, Player.IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, 
            ITextHyperlink link, bwStageObject stageObj, PaintState paintState, object userData = null, object context = null)
        {
            // linkId fills several argument slots, and linkId with VersionKey appended supplies a
            // separate key value.
            var info = new MetaInfoArgs(service, shapeState, adornment, text, linkId, link, linkId, stageObj, linkId + VersionKey, stageObj.DrawingTheme);
            // Previewing marks the paint as Published, and this state is reused for both the
            // origin-offset event and the text paint flags.
            var state = service.Previewing ? PaintState.Published : PaintState.None;
            // userData can substitute another ITextBoxBase, whose appearance, variable-text flag,
            // text direction and shadow then drive the export instead of this shape's.
            var box = userData as ITextBoxBase ?? this;
            if (stageObj is bwVectorShape vss)
            {
                // copy info
                var vsArgs = new VectorDataArgs(service, shapeState, adornment, text, linkId, link, stageObj, slide.Slide, paintState)
                {
                    UserData = userData
                };

                // Moves the rectangle so it starts at the origin. For example, Location
                // (100,50,-40,30) becomes (0,0,-40,30), then the negative width shifts X to 40 so
                // the span covers 0 to 40.
                var bounds = Location;
                bounds.Offset(-bounds.Left, -bounds.Top);
                if (bounds.Width < 0)
                    bounds.Offset(-bounds.Width, 0);
                if (bounds.Height < 0)
                    bounds.Offset(0, -bounds.Height);

                // No PublishTextArgs are attached here, because this state is only for the shape
                // body; text gets its own state further down.
                vsArgs.MetafileState = new MetafileState(shapeState, adornment, link, null);

                // Carries empty text and serves only to ask ApplyOriginOffset for the offset that
                // is then added to the bounds.
                var eventArgs = new MetafileEventArgs(Slide, string.Empty, stageObj.DrawingTheme)
                {
                    Tag = vsArgs.MetafileState,
                    State = state
                };
                ApplyOriginOffset(eventArgs);
                bounds.X += eventArgs.OffsetX;
                bounds.Y += eventArgs.OffsetY;

                vsArgs.Bounds = bounds;
                // Bounds must be final before this call, since the vector data instance is built
                // from vsArgs.
                vsArgs.VectorData = CreateVectorDataInstance(vsArgs);
                // A shape with no on-state only gets its fill closed and registered, with no image
                // or text.
                if (shapeState.ShapeOnState == null)
                {
                    vsArgs.VectorData.EndFill();
                    stageObj.AddVectorData(linkId, vsArgs.VectorData);
                    return vsArgs.Bounds;
                }

                // If vectored then do not pickup SWF or EMF.
                if (IsVectored)
                    // Append Vector Data
                    GetVectorData(slide, vsArgs);
                else
                {
                    // Text is exported separately below, so the image is rendered without it. With
                    // IncludeText false, ExportEmf also writes SWF files to the content folder and
                    // does not add them as components.
                    info.IncludeText = false;

                    // Load shape image
                    var swf = service.Swf ? Path.Combine(vsArgs.Service.ContentFolder, info.LinkId + ".swf") : string.Empty;
                    // Besides returning the image size, ExportEmf sets info.AltImage when it saves
                    // an HTML5 PNG.
                    var imageBounds = ExportEmf(info);
                    var altImage = string.IsNullOrEmpty(info.AltImage)
                        ? string.Empty
                        : service.Html5FolderName + "/" + Path.GetFileName(info.AltImage);
                    // The path is empty when SWF output is off, so this branch then never runs.
                    // Otherwise the file is registered and the path rewritten relative to the
                    // content folder name.
                    if (File.Exists(swf))
                    {
                        vsArgs.Service.AddFile(swf);
                        swf = vsArgs.Service.ContentFolderName + "/" + Path.GetFileName(swf);
                    }

                    // Clear state before setting image
                    vsArgs.VectorData.ClearAll();
                    // Existing entries are cleared first so that the image becomes the only visual
                    // content, on top of the default hot state.
                    vsArgs.VectorData.SetDefaultShapeHot();

                    // Set the appearance on this shape.
                    var appearance = box.GetAppearanceFromPaintState(vsArgs.PaintState);
                    // MetafileState was assigned above, so its appearance replaces the one taken
                    // from the paint state.
                    if (vsArgs.MetafileState is { } metaFileArgs)
                        appearance = metaFileArgs.Appearance;
                    vsArgs.Appearance = appearance;

                    // An image entry is added only when ExportEmf produced a PNG. Sizes use
                    // Math.Round with its default to-even rounding, so a width of 120.5 becomes
                    // 120 and 121.5 becomes 122.
                    if (!string.IsNullOrEmpty(altImage))
                    {
                        var image = vss.AddImage(swf, swf, altImage, (int) Math.Round(imageBounds.Width), (int) Math.Round(imageBounds.Height),
                            eImageDataType.RLE);
                        var x = 0;
                        var y = 0;
                        var imageId = image.Id;

                        // HTML5 assets take the RLE mask read from the PNG, the offsets ExportEmf
                        // stored on the stage object, and a file size that falls back to 0 when
                        // none is returned.
                        if (service.Html5)
                        {
                            image.Asset.Html5Url = altImage;
                            image.Asset.Mask = ImagePublisher.GetRLEMask(info.AltImage);
                            image.Asset.MobileXOffset = info.StageObject.XOffset;
                            image.Asset.MobileYOffset = info.StageObject.YOffset;
                            image.Asset.FileSize = FileHelper.GetFileSizeSafe(info.AltImage).GetValueOrDefault();
                        }

                        // The image is placed at the local origin.
                        vsArgs.VectorData.AddImage(imageId, x, y, 1, 1, 100, false);
                    }

                    // Appends vector data painted with the Invisible flag over the image.
                    if (box.ShouldApplyTransparentFill(vsArgs))
                    {
                        vsArgs.PaintState |= PaintState.Invisible;
                        GetVectorData(slide, vsArgs);
                    }

                    // The vector data's bounds follow the rendered image size rather than the
                    // shape bounds.
                    vsArgs.VectorData.AdjustBounds(new RectangleF(0, 0, imageBounds.Width, imageBounds.Height));
                }

                stageObj.AddVectorData(linkId, vsArgs.VectorData);
                // Paragraph-shape contexts always export text, even when ShouldExportText returns
                // false.
                if (ShouldExportText() || context is IParagraphShape)
                {
                    vsArgs.VectorData.ClearLineStyle();
                    vsArgs.VectorData.EndFill();

                    var id = linkId;
                    // INow language output forces the variable-text path for every text box.
                    var hasVariableText = box.HasVariableText || service.LanguageOutputType == LanguageOutputType.INow;

                    bwTextData textData = null;

                    if (hasVariableText)
                    {
                        textData = box.ExportVariableText(slide, vsArgs.Service, text, stageObj, null, id, context);
                        service.AddLinkData(vsArgs, textData, box);
                    }
                    else
                    {
                        // Create key from text and shape properties
                        // including Size and VerticalAlign
                        var margins = Margins;

                        var keyText = new System.Text.StringBuilder();
                        keyText.Append(text);
                        keyText.Append("_");
                        keyText.Append(Size);
                        keyText.Append("_");
                        keyText.Append(VerticalAlign);
                        keyText.Append("_");
                        keyText.Append(TextDirection);
                        keyText.Append("_");
                        keyText.Append(TextMarginLeft);
                        keyText.Append("_");
                        keyText.Append(TextMarginTop);
                        keyText.Append("_");
                        keyText.Append(TextMarginRight);
                        keyText.Append("_");
                        keyText.Append(TextMarginBottom);
                        keyText.Append("_");
                        keyText.Append(margins.Left);
                        keyText.Append("_");
                        keyText.Append(margins.Top);
                        keyText.Append("_");
                        keyText.Append(margins.Right);
                        keyText.Append("_");
                        keyText.Append(margins.Bottom);
                        if (link != null)
                        {
                            keyText.Append("_");
                            keyText.Append(CommonUtils.GetUniqueKey(link.Id));
                        }
                        keyText.Append("_");
                        keyText.Append(UniqueKey);

                        // The key name is UniqueKey plus the string hash of the composed text.
                        var keyName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", UniqueKey, keyText.ToString().GetHashCode());
                        id = service.GetTextLinkId(keyName);
                        // New text is rendered when no id is known for the key, or when the known
                        // id has no text entry on this vector shape.
                        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(vss.GetTextId(id)))
                        {
                            // New text data is stored under this call's own linkId, not under the
                            // id that was looked up.
                            id = linkId;
                            // Image needs to be created
                            textData = vss.AddTextData(id, ((ITranslationUnit)this).Id, service.Factory.CreateTextData);
                            box.ExportAccessibleText(vsArgs.Service, text, textData, linkId, null, CalcVarTextOffset(bounds, box));

                            // Text is clipped and right-to-left hiding is applied. First-level
                            // entrance or exit outside a paragraph context adds only Background,
                            // while every other case also adds ExitingObject and LeavingObject.
                            var ps = PaintState.ClipRectangle | PaintState.HideRightToLeft | state;
                            if ((EntersByFirstLevel || ExitsByFirstLevel) && !(context is IParagraphShape))
                                ps |= PaintState.Background;
                            else
                                ps |= PaintState.Background | PaintState.ExitingObject | PaintState.LeavingObject;

                            var ea = new MetafileEventArgs(Slide, text, stageObj.DrawingTheme)
                            {
                                Tag = link,
                                State = ps
                            };
                            ApplyOriginOffset(ea);
                            service.AddLinkData(vsArgs, textData, box);
                            // The PublishTextArgs built from keyName and textData are handed to
                            // the text layer through the MetafileState.
                            var mf = new MetafileState(shapeState, adornment, link, new PublishTextArgs(service, linkId, keyName, textData));
                            // The using declaration disposes the args at the end of this block,
                            // after OnPaintText returns.
                            using var pea = new PaintLayerEventArgs(service.ImageContext, null, RectangleF.Empty,
                                Location, 0, ps, DrawHandleState.Normal, ea, mf, null, stageObj.DrawingTheme);
                            // Only a TextBoxBaseLayer paints text, and other layer types leave the
                            // text data without rendered content here.
                            if (Layer is TextBoxBaseLayer tbl)
                                tbl.OnPaintText(pea);
                        }
                        else
                        {
                            // Just add reference to image data
                            textData = vss.AddTextData(id, ((ITranslationUnit)this).Id, service.Factory.CreateTextData);
                            service.AddLinkData(vsArgs, textData, box);
                        }
                    }

                    // Text is positioned only when the vector shape resolves a text id, and it
                    // uses the box's direction angle and shadow flag.
                    var textId = vss.GetTextId(id);
                    if (!string.IsNullOrEmpty(textId))
                    {
                        var rotate = box.TextDirection.ToAngle();
                        var point = CalcTextOffset(bounds, box);
                        vsArgs.VectorData.AddText(textId, point.X, point.Y, rotate, box.TextShadow);
                    }
                    // Shapes that enter or exit by first level mark their text data as Refresh.
                    if (EntersByFirstLevel || ExitsByFirstLevel)
                        textData.Type = TextType.Refresh;
                }
                else
                {
                    // Without text, the fill is still closed before the bounds are returned.
                    vsArgs.VectorData.EndFill();
                }

                return vsArgs.Bounds;
            }

            // Non-vector stage objects use only the EMF/SWF/HTML5 export.
            return ExportEmf(info);
        }

        /// <summary>
        /// Picks the text anchor inside the variable-text bounds according to direction. For
        /// example, bounds (10,20,100,40) give (110,20) for clockwise vertical, (10,60) for
        /// counter-clockwise vertical and (10,20) otherwise, rounded to whole pixels.
        /// </summary>
        protected Point CalcVarTextOffset(RectangleF bounds, ITextBoxBase box)
        {
            bounds = CalculateVariableTextBounds(bounds.NormalizeRectangle());

            PointF point;
            switch (box.TextDirection)
            {
                case TextDirection.ClockwiseVertical:
                    point = bounds.TopRight();
                    break;
                case TextDirection.CounterClockWiseVertical:
                    point = bounds.BottomLeft();
                    break;
                default:
                    point = bounds.TopLeft();
                    break;
            }

            return Point.Round(point);
        }

        /// <summary>
        /// Starts from the rounded top-left corner of the normalized bounds. Unrotated text returns
        /// that corner unchanged, and rotated text has the corner turned by the direction angle
        /// about the centre of the layout bounds.
        /// </summary>
        private Point CalcVectorTextOffset(RectangleF bounds, ITextBoxBase box)
        {
            var point = Point.Round(bounds.NormalizeRectangle().TopLeft());

            var angle = box.TextDirection.ToAngle();
            if (angle == 0)
                return point;

            var lb = box.LayoutBounds;
            var loc = ((IShape)box).Location.NormalizeRectangle();

            // Converts LayoutBounds to shape-local coordinates, truncating the location to whole
            // pixels. For example, layout (110,60,80,40) with location (100,50) becomes
            // (10,10,80,40), with centre (50,30).
            lb.Offset(-(int) loc.Left, -(int) loc.Top);

            var x = lb.Left + (int) Math.Round(Math.Abs(lb.Width / 2f));
            var y = lb.Top + (int) Math.Round(Math.Abs(lb.Height / 2f));

            point = point.RotatePoint(new Point(x, y), angle);
            return point;
        }

        /// <summary>
        /// Variable text uses the direction-based anchor, and all other text uses the rotated
        /// top-left corner.
        /// </summary>
        private Point CalcTextOffset(RectangleF bounds, ITextBoxBase box)
        {
            if(box.HasVariableText)
                return CalcVarTextOffset(bounds, box);

            return CalcVectorTextOffset(bounds, box);            
        }

        /// <summary>
        /// Paints the layer's text onto a bitmap with real transparency. It renders the same text
        /// over white and then over black, and ImagingHelper.RestoreAlpha derives the alpha from
        /// the pair.
        /// </summary>
        void TextBoxBase_Paint(object sender, MetaSourceDrawEventArgs e)
        {
            try
            {
                var m = sender as MetaSource;
                var mf = (sender as MetaSource).Metafile;
                var unit = GraphicsUnit.Pixel;
                var b = mf.GetBounds(ref unit);
                var pea = m.PaintLayerEventArgs;
                e.Left = 0;
                e.Top = 0;
                var w = b.Width;
                var h = b.Height;
                // The metafile's pixel bounds are shifted by the paint bounds, and the translate
                // transforms below move that point to the bitmap origin.
                var l = pea.Bounds.Left + b.Left;
                var t = pea.Bounds.Top + b.Top;
                // The buffer uses the ceiling of the size while the bitmaps use rounding, so a
                // width of 10.4 gives a 10-pixel bitmap and an 11-pixel buffer.
                var bounds = new Rectangle((int) l, (int) t, (int) Math.Ceiling(w), (int) Math.Ceiling(h));
                using (var white = new Bitmap((int) Math.Round(w), (int) Math.Round(h), PixelFormat.Format32bppArgb))
                {
                    using (var g = Graphics.FromImage(white))
                    {
                        using (var cxt = new BufferedGraphicsContext())
                        {
                            // The device context must be released before the Graphics is used or
                            // disposed, hence the finally block.
                            var hdc = g.GetHdc();
                            try
                            {
                                using (var bg = cxt.Allocate(hdc, bounds))
                                {
                                    bg.Graphics.TranslateTransform(-l, -t);
                                    bg.Graphics.Clear(Color.White);
                                    pea.Graphics = bg.Graphics;
                                    (Layer as TextBoxBaseLayer)?.OnPaintText(pea);
                                    // Render copies the buffered drawing onto the bitmap's device
                                    // context.
                                    bg.Render();
                                }
                            }
                            finally
                            {
                                g.ReleaseHdc(hdc);
                            }
                        }
                    }

                    // The second pass repeats the first one exactly, except for the black
                    // background.
                    using (var black = new Bitmap((int) Math.Round(w), (int) Math.Round(h), PixelFormat.Format32bppArgb))
                    {
                        using (var g = Graphics.FromImage(black))
                        {
                            using (var cxt = new BufferedGraphicsContext())
                            {
                                var hdc = g.GetHdc();
                                try
                                {
                                    using (var bg = cxt.Allocate(hdc, bounds))
                                    {
                                        bg.Graphics.TranslateTransform(-l, -t);
                                        bg.Graphics.Clear(Color.Black);
                                        pea.Graphics = bg.Graphics;
                                        (Layer as TextBoxBaseLayer)?.OnPaintText(pea);
                                        bg.Render();
                                    }
                                }
                                finally
                                {
                                    g.ReleaseHdc(hdc);
                                }
                            }
                        }
                        // Any exception during painting is caught and ignored, in which case this
                        // handler does not assign e.Bitmap.
                        e.Bitmap = ImagingHelper.RestoreAlpha(white, black);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns bounds for the rendered shape. Cached SWF and PNG files are restored when
        /// possible, and otherwise meta sources are rendered, exported and stored in the cache
        /// under the same key.
        /// </summary>
        private RectangleF ExportEmf(MetaInfoArgs e)
        {
            var service = e.Service;
            var shapeState = e.ShapeState;
            var filename = e.Filename;
            var stageObj = e.StageObject;
            var linkId = e.LinkId;
            var adornment = e.Adornment;
            var text = e.Text;
            var link = e.Link;

            var key = GetPublishCacheKey(service, e.CacheKey);
            // Without a service, the project's player cache is used instead of the service cache.
            var bsi = (service == null ? Project.PlayerCache : service.Cache).Get(key) as PublishBackingStoreItem;

            var resultBounds = RectangleF.Empty;
            var hotLinkId = linkId + "_hot";
            var usedCache = false;

            // Cached SWF files go to the temp folder as components when text is included, or to
            // the content folder otherwise. A stored "hot" variant is restored beside them.
            if (service.Swf)
            {
                var path = service == null
                    ? Project.TempDirectory
                    : e.IncludeText
                        ? service.TempFolder
                        : service.ContentFolder;

                var outFileName = Path.Combine(path, linkId + ".swf");
                if (bsi != null && bsi.SaveToFile(outFileName))
                {
                    if (e.IncludeText)
                        service.AddComponent(outFileName);
                    usedCache = true;

                    var hot = bsi["hot"];
                    if(hot != null)
                    {
                        outFileName = Path.Combine(path, hotLinkId + ".swf");
                        hot.SaveToFile(outFileName);
                        if (e.IncludeText)
                            service.AddComponent(outFileName);
                    }

                    resultBounds = bsi.Bounds;
                }
            }

            // Reuse needs the cached PNG as well, and a missing or unsaved PNG clears usedCache,
            // so a full export follows. usedCache only becomes true in the SWF branch, which means
            // HTML5-only output always runs the full export.
            if (bsi != null && service.Html5)
            {
                var png = Path.Combine(Project.TempDirectory, linkId + ".png");
                var bk = bsi["png"];
                if (bk != null)
                {
                    if (bk.SaveToFile(png))
                    {
                        service.AddHtml5File(png);
                        e.AltImage = png;
                    }
                    else
                        usedCache = false;
                }
                else
                    usedCache = false;

                // Sprite indexes and offsets are copied back even when the PNG could not be
                // restored.
                if (stageObj != null)
                {
                    stageObj.ShadowSpriteIndex = bsi.ShadowIndex;
                    stageObj.HotSpriteIndexes = bsi.SpriteIndexes;
                    stageObj.XOffset = bsi.XOffset;
                    stageObj.YOffset = bsi.YOffset;
                }

                if (usedCache)
                {
                    AddHtml5Data(service, stageObj, png, bsi.Html5Bounds, linkId, e, false);
                    resultBounds = bsi.Html5Bounds;
                }
            }

            if (usedCache)
                return resultBounds;

            // Disposing the meta info ends the lifetime of its sources and metafiles.
            using (var meta = GetMetaInfo(e))
            {
                var sources = meta.Sources;
                var bounds = meta.Bounds;
                var hotLinkRect = Rectangle.Empty;
                var resultRect = RectangleF.Empty;
                string png = null;

                // Export SWF data
                if (service.Swf)
                {
                    // The shadow sprite index counts only exported sources. It is -1 when source 2
                    // was not exported, so with source 0 skipped and sources 1 and 2 exported the
                    // index is 1.
                    if (!string.IsNullOrEmpty(PlainText))
                    {
                        var canExportShadow = sources.Count >= 3;

                        ExportMetaSource(service, sources, linkId, e.IncludeText, 80);

                        if (canExportShadow && TextShadow)
                        {
                            var shadowIndex = 2;
                            if (!sources[2].Exported)
                                shadowIndex = -1;
                            else
                            {
                                if (!sources[1].Exported)
                                    shadowIndex--;
                                if (!sources[0].Exported)
                                    shadowIndex--;
                            }

                            if(stageObj != null)
                                stageObj.ShadowSpriteIndex = shadowIndex;
                        }

                        // Triggered shapes with a bitmap fill always get a separately exported hot
                        // link.
                        var applyTransparentFill = HasTriggers && shapeState.Appearance.FillType == FillType.Bitmap;
                        // A hot link is written when source 1 is not vectored, has zero size or
                        // needs a transparent fill. Source 1's metafile is used directly when the
                        // fill is not a bitmap and the metafile is at least 1x1; otherwise the hot
                        // state is re-rendered by the other overload.
                        if (!sources[1].Vectored || (sources[1].Metafile.Width == 0 || sources[1].Metafile.Height == 0) || applyTransparentFill)
                        {
                            // create hot link. If the hotlink has no width/height, create hot link instead.
                            var hmf = sources[1].Metafile;
                            var hl = hmf.GetBounds();
                            if (shapeState.Appearance.FillType != FillType.Bitmap && hl.Width >= 1 && hl.Height >= 1)
                                ExportHotLink(service, hotLinkId, hmf);
                            else
                                ExportHotLink(service, shapeState, adornment, text, linkId, link, hotLinkId, e.DrawingTheme);
                        }
                        else
                            stageObj?.AddHotSpriteIndex(linkId, sources[0].Exported ? "1" : "0");
                    }
                    else
                    {
                        // Without plain text, the external SWFs are passed along, and hot links
                        // are written only when text is included.
                        ExportMetaSource(service, sources, linkId, e.IncludeText, 80, GetExternalSwfs());

                        var applyTransparentFill = false;
                        if (!sources[1].Vectored || (sources[1].Metafile.Width == 0 || sources[1].Metafile.Height == 0) || applyTransparentFill)
                        {
                            var hmf = sources[1].Metafile;
                            var unit = GraphicsUnit.Pixel;
                            var hl = hmf.GetBounds(ref unit);
                            if (e.IncludeText)
                            {
                                if (shapeState.Appearance.FillType != FillType.Bitmap && hl.Width >= 1 && hl.Height >= 1)
                                    ExportHotLink(service, hotLinkId, hmf);
                                else
                                    ExportHotLink(service, shapeState, adornment, text, linkId, link, hotLinkId, e.DrawingTheme);
                            }
                        }
                        else
                            stageObj?.AddHotSpriteIndex(linkId, sources[0].Exported ? "1" : "0");
                    }

                    // The result always covers at least the shape's width and height from the
                    // origin.
                    resultRect = RectangleF.Union(bounds, new RectangleF(0, 0, Width, Height));

                    var dir = e.IncludeText ? service.TempFolder : service.ContentFolder;
                    var fn = Path.Combine(dir, linkId + ".swf");
                    // Only a successfully written main SWF is cached, together with its optional
                    // hot file, PNG and stage-object sprite data.
                    if (File.Exists(fn))
                    {
                        var item = new PublishBackingStoreItem(fn) {Bounds = resultRect};

                        fn = Path.Combine(dir, hotLinkId + ".swf");
                        if (File.Exists(fn))
                            item["hot"] = new PublishBackingStoreItem(fn);

                        if (service.Html5 && File.Exists(png))
                        {
                            item["png"] = new PublishBackingStoreItem(png);
                            item.Html5Bounds = hotLinkRect;
                        }

                        if(stageObj != null)

                        {
                            item.ShadowIndex = stageObj.ShadowSpriteIndex;
                            item.SpriteIndexes = stageObj.HotSpriteIndexes;
                            item.XOffset = stageObj.XOffset;
                            item.YOffset = stageObj.YOffset;
                        }
                        service.Cache.Add(key, item);
                    }
                }

                // Export HTML5 data
                if (service.Html5)
                {
                    // ExportHtml5 sets hotLinkRect, and that rectangle becomes the result whenever
                    // HTML5 output is on.
                    png = ExportHtml5(service, meta, stageObj, filename, linkId, e, ref hotLinkRect);
                    if (!string.IsNullOrEmpty(png))
                    {
                        service.AddHtml5File(png);
                        e.AltImage = png;
                    }
                }

                return service.Html5 ? hotLinkRect : resultRect;
            }
        }

        /// <summary>
        /// Renders the shape's hot appearance for publishing, then exports the resulting metafile
        /// as the hot link. The metafile is disposed after the export.
        /// </summary>
        private void ExportHotLink(Player.IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, 
            ITextHyperlink link, string hotLinkId, DrawingTheme drawingTheme)
        {
            var st = service.Previewing ? PaintState.Published : PaintState.None;
            using var meta = ExportEnhMetafile(shapeState, adornment, text, linkId, link, PaintState.ForPublish | PaintState.ExitingObject |
                                                                                           PaintState.LeavingObject | st, drawingTheme);
            var hmf = meta.Metafile;
            ExportHotLink(service, hotLinkId, hmf);
        }

        /// <summary>
        /// Two null lists count as equal. Otherwise the lists must have the same count and exactly
        /// equal points at each index.
        /// </summary>
        private bool PointsEqual(IList<PointF> pts1, IList<PointF> pts2)
        {
            if (pts1 == null)
                return pts2 == null;

            if (pts2 == null)
                return false;

            if (pts1.Count != pts2.Count)
                return false;

            for (int i = 0; i < pts1.Count; i++)
            {
                if (pts1[i] != pts2[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Updates text and textShape for a state adornment. Text is taken from tshape only when
        /// both its text and its plain text are non-empty and its internal text differs from the
        /// current textShape's.
        /// </summary>
        public void GetTextFromAdornment(ITextBoxBase tshape, IShape normalShape, ref ITextBoxBase textShape, ref string text, ILanguage language)
        {
            if (tshape != null)
            {
                // With AI course translation available and a language given, the comparisons use
                // that language's text instead of the default text.
                if (Configuration.Features.AiCourseTranslation.IsAvailable(false) && language != null)
                {
                    var ntext = tshape.GetTextForLanguage(language);
                    var itext = tshape.InternalTextForLanguage(language);
                    var plainText = TextEditor.GetPlainText(GetTextCore(itext));


                    if (!string.IsNullOrEmpty(ntext) && !string.IsNullOrEmpty(plainText) && (textShape == null || textShape.InternalTextForLanguage(language) != itext))
                    {
                        text = itext;
                        textShape = tshape;
                    }


                    // textShape can switch to tshape here without text changing, whenever tshape's
                    // text differs from the normal shape's or no normal shape exists.
                    if (normalShape == null || normalShape.GetTextForLanguage(language) != ntext)
                    {
                        textShape = tshape;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(tshape.Text) && !string.IsNullOrEmpty(tshape.InternalPlainText) && (textShape == null || textShape.InternalText != tshape.InternalText))
                    {
                        text = tshape.InternalText;
                        textShape = tshape;
                    }


                    // Same rule as the language branch, applied to the default Text property.
                    if (normalShape == null || normalShape.Text != tshape.Text)
                    {
                        textShape = tshape;
                    }
                }
            }
        }

        #endregion
    }
}
