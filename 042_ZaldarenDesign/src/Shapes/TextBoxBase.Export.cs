using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using BufferedGraphicsContext = Zaldaren.Drawing.BufferedGraphicsContext;
using WinDrawing = System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes;

public abstract partial class TextBoxBase
    : Shape,
        ITextBoxBase,
        ITextBoxBasePrivateData,
        ITextFormatter,
        ITextFontMapper,
        IImportComplete,
        IFocus
{
       #region Export

       #region Metafile Export

       public void ExportMetafile(
           bwSlideBase slide,
           IPlayerService service,
           IShapeStateInfo shapeState,
           ShapeStateAdornment adornment,
           string text,
           string linkId,
           ITextHyperlink link,
           bwStageObject stageObj,
           PaintState paintState,
           object userData = null,
           object context = null)
       {

           bwStageObject stageObject = stageObj;

           ShapeStateAdornment shapeStateAdornment = adornment;
           IShapeStateInfo shapeStateInfo = shapeState;

           MetaInfoArgs metaIinfo = new(service, shapeStateInfo, shapeStateAdornment, text, linkId, link, linkId, stageObject, linkId + VersionKey, ((bwDisplayObject) stageObject)
               .DrawingTheme);
           var paintState2 = service.Previewing ? PaintState.Preview : 0;

           // Determine if the inputted user data is the TextBoxBase/SpeechBubble/WordBubble that invoked this
           // otherwise it must be a different TextBoxBase-derived shape, and we should prefer using that, such
           // as a parent
           ITextBoxBase box = userData as ITextBoxBase;
           // Callers pass the owning box in userData, for example a parent bubble. Appearance and
           // text settings come from that box, and this instance is the fallback.
           if (box is null)
           {
               box = this;
           }

           if (stageObj is bwVectorShape vectorShape)
           {

               VectorDataArgs args = new(
                   service,
                   shapeStateInfo,
                   shapeStateAdornment,
                   text,
                   linkId,
                   link,
                   stageObject,
                   slide.Slide,
                   paintState)
               {
                   UserData = userData
               };

               // The bounds are moved to a local origin, so for Location (50,30,200,-40) the
               // result is (0,0,200,-40), then shifted up by 40 to (0,40,200,-40). This keeps the
               // text inside the box when it is flipped.
               RectangleF renderBounds = Location;
               renderBounds.Offset(-renderBounds.Left, -renderBounds.Top);

               // if the width is negative, this means we need to shift the text left so that it all shows within the rectangle
               if (renderBounds.Width < 0)
               {
                   renderBounds.Offset(-renderBounds.Width, 0);
               }

               // if the height is negative, this means we need to shift the text up so that it all shows within the rectangle
               if (renderBounds.Height < 0)
               {
                   renderBounds.Offset(0, -renderBounds.Height);
               }

               args.MetafileState = new MetafileState(shapeStateInfo, shapeStateAdornment, link);

               MetafileEventArgs paintArgs = new(Slide, string.Empty, ((bwDisplayObject) stageObject).DrawingTheme)
               {
                   Tag = args.MetafileState,
                   State = paintState2
               };
               // The origin offset is applied to a throwaway paint-args object only to read
               // OffsetX/OffsetY for the local bounds.
               ApplyOriginOffset(paintArgs);

               renderBounds.X += paintArgs.OffsetX;
               renderBounds.Y += paintArgs.OffsetY;

               args.Bounds = renderBounds;

               args.VectorData = CreateVectorDataInstance(args);

               // Check if export is not based on a state
               if (shapeState.ShapeOnState == null)
               {
                   args.VectorData.EndFill();
                   stageObject.AddVectorData(linkId, args.VectorData);
                   return;
               }

               if (IsVectored)
               {
                   GetVectorData(slide, args);
               }
               else
               {
                   metaIinfo.IncludeText = false;
                   // The background is exported as an image without text; text is added separately
                   // below as text data or paths.
                   RectangleF dims = ExportEmf(metaIinfo);

                   // If we should export an HTML5 file, but we are actually processing RLE data for Flash/Mobile, make sure we
                   // use the right ImageId
                   string htmlFilename = string.IsNullOrEmpty(metaIinfo.AltImage)
                       ? string.Empty
                       : service.Html5FolderName + "/" + Path.GetFileName(metaIinfo.AltImage);

                   args.VectorData.ClearAll();
                   args.VectorData.SetDefaultShapeHot();

                   IAppearance appearance = box.GetAppearanceFromPaintState(args.PaintState);
                   // if we have extra data that specifies the shape state
                   MetafileState metaState = args.MetafileState;
                   if (metaState != null)
                   {
                       appearance = metaState.Appearance;
                   }

                   args.Appearance = appearance;

                   // Is there is an image to export?
                   if (!string.IsNullOrEmpty(htmlFilename))
                   {
                       var image = vectorShape.AddImage(
                           string.Empty,
                           string.Empty,
                           htmlFilename,
                           (int) Math.Round(dims.Width),
                           (int) Math.Round(dims.Height));

                       var imageId = image.Id;
                       if (service.Html5)
                       {
                           var imgAsset = image.FullAsset;
                           imgAsset.Html5Url = htmlFilename;
                           imgAsset.Mask = ImagePublisher.GetRLEMask(metaIinfo.AltImage);
                           imgAsset.MobileXOffset = metaIinfo.StageObject.XOffset;
                           imgAsset.MobileYOffset = metaIinfo.StageObject.YOffset;
                           imgAsset.FileSize = FileHelper.GetFileSizeSafe(metaIinfo.AltImage) ?? 0;
                       }

                       args.VectorData.AddImage(imageId, 0, 0, 1, 1);
                   }

                   // Check if we should re-export vector graphics while using a color fill so that
                   // mouse events pass through to the SWF
                   if (box.ShouldApplyTransparentFill(args))
                   {
                       args.PaintState |= PaintState.TransparentFill;
                       GetVectorData(slide, args);
                   }

                   // We need to zero out the left/top so that the minimum bounds are right for flash
                   args.VectorData.AdjustBounds(new RectangleF(0, 0, dims.Width, dims.Height));
               }

               // Add the stage object if we haven't already done so
               // We add the vector shape here so that it is on the display list under (behind) the text layer, because
               // we will add the text layer in the next step
               stageObject.AddVectorData(linkId, args.VectorData);

               // Validate if we should export the text as part of the vector data or as plain text
               var exportAsVectorText = ShouldExportText();

               // We also need to export the text as vector path data if we are rendering in a paragraph because paragraph shapes
               // do not support text formatting
               exportAsVectorText = exportAsVectorText || context is IParagraphShape;

               // otherwise the adornment gets messed up when exporting both text shape > graphic shape
               if (exportAsVectorText)
               {
                   args.VectorData.ClearLineStyle();
                   args.VectorData .EndFill();

                   string textId = linkId;
                   bwTextData textData;

                   // If variable text, no sense in publishing twice to HTML5
                   if (box.HasVariableText || service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                   {
                       textData = box.ExportVariableText(slide, args.Service, text, stageObject, null, textId, context);
                       UpdateTextData(textData);

                       // If the combined modern player feature is available and this is not a dynamic text shape, export the text
                       // as vector path data so that it performs better on mobile
                       if (!box.HasVariableText
                           && Features.DefaultModernPlayerToCombinedIntoOneFolder.IsAvailable()
                           && service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder
                           && textData is not null)
                       {
                           PaintTextToVector(
                               service,
                               text,
                               stageObject,
                               link,
                               shapeState,
                               adornment,
                               paintState2,
                               linkId,
                               linkId,
                               textData,
                               context);
                       }
                   }
                   else
                   {
                       IMargins layoutMargins = Margins;

                       StringBuilder filterTextBuilder = new();
                       filterTextBuilder.Append(text);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(Size);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(VerticalAlign);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(TextDirection);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(TextMarginLeft);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(TextMarginTop);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(TextMarginRight);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(TextMarginBottom);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(layoutMargins.Left);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(layoutMargins.Top);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(layoutMargins.Right);
                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(layoutMargins.Bottom);
                       if (link is not null)
                       {
                           filterTextBuilder.Append('_');
                           filterTextBuilder.Append(link.Id.GetUniqueKey());
                       }

                       filterTextBuilder.Append('_');
                       filterTextBuilder.Append(UniqueKey);
                       // The cache key is the UniqueKey plus a path-safe hash of everything that
                       // affects layout (text, size, alignment, direction, both margin sets, link
                       // and UniqueKey). Identical boxes share one text export; changing any of
                       // these gives a new key.
                       string key = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", UniqueKey, Zaldaren.CommonUtils.ComputePathSafeHash(filterTextBuilder.ToString()));
                       textId = service.GetTextLinkId(key);
                       // Never export the same text data twice
                       if (string.IsNullOrEmpty(textId) || string.IsNullOrEmpty(vectorShape.GetTextId(textId)))
                       {
                           // A fresh export is stored under linkId, not under the looked-up id,
                           // which is empty or unknown to this vector shape.
                           textId = linkId;
                           textData = vectorShape.AddTextData(
                               textId,
                               TranslationUnitHelper.GetId(this),
                               (t, o, translationUnitId) => new bwTextData(t, o, translationUnitId));
                           box.ExportAccessibleText(args.Service, text, textData, linkId, null, CalcVarTextOffset(renderBounds, box));

                           // Callout tails can extend the vector data to negative left/top. The
                           // text origin is shifted by the same amount so the text stays aligned
                           // with the body after the bounds are normalised.
                           if (box is LineCalloutBaseShape)
                           {
                               if (args.VectorData.Left < 0)
                               {
                                   textData.OriginXOffset = -args.VectorData.Left;
                               }
                               if (args.VectorData.Top < 0)
                               {
                                   textData.OriginYOffset = -args.VectorData.Top;
                               }
                           }

                           UpdateTextData(textData);
                           PaintTextToVector(
                               service,
                               text,
                               stageObject,
                               link,
                               shapeState,
                               adornment,
                               paintState2,
                               linkId,
                               key,
                               textData,
                               context);
                       }
                       else
                       {
                           textData = vectorShape.AddTextData(
                               textId,
                               TranslationUnitHelper.GetId(this),
                               (t, o, translationUnitId) => new bwTextData(t, o, translationUnitId));
                           UpdateTextData(textData);
                       }
                   }

                   // The text record is placed only if the vector shape knows the text id. The
                   // offset depends on output type: HTML5 uses the margin-deflated origin,
                   // variable text the variable-text bounds, and everything else the rotated
                   // vector origin.
                   string textDataId = vectorShape.GetTextId(textId);
                   if (!string.IsNullOrEmpty(textDataId))
                   {
                       Point textOffsets = CalcTextOffset(service, renderBounds, box);
                       var rotation = box.TextDirection.ToAngle();
                       args.VectorData.AddText(textDataId, textOffsets.X, textOffsets.Y, rotation, box.TextShadow);
                   }

                   // If we should export the text as part of the color fill as well, do that now
                   if (textData is not null && CanPublishFirstLevelAnimations(service))
                   {
                       textData.Type = TextType.ColorFill;
                   }
               }
               else
               {
                   args.VectorData.EndFill();
               }
           }
           else
           {
               ExportEmf(metaIinfo);
           }
       }

       /// <summary>
       /// Gives the text data of an exported text what it takes from the shape itself: whether
       /// the player draws it with a device font, and whether it wraps.
       /// </summary>
       protected virtual void UpdateTextData(bwTextData textData)
       {
           if (textData is null)
           {
               return;
           }

           textData.UseDeviceFont = UseDeviceFont();
           textData.Wrap = WrapText;
       }

       private void PaintTextToVector(
           IPlayerService service,
           string text,
           bwStageObject stageObj,
           ITextHyperlink link,
           IShapeStateInfo shapeState,
           ShapeStateAdornment adornment,
           PaintState pState,
           string linkId,
           string textKey,
           bwTextData textData,
           object context)
       {
           // Text is forced to bitmap/vector-data painting. With first-level animations only the
           // first layer is drawn; otherwise the border and always-vector painting are suppressed
           // so paths are not clipped against a colour fill that is not used.
           PaintState paintState = PaintState.ForceBitmapPaint | PaintState.ExportVectorData | pState;
           if (CanPublishFirstLevelAnimations(service) && context is not IParagraphShape)
           {
               paintState |= PaintState.OnlyFirstLayer;
           }
           else
           {
               // Ignore printing vectored shapes to avoid errors like the path being bigger than the text box, those cases assume
               // that we are using the color-fill as clipping which we aren't right now
               paintState |= PaintState.IgnoreAlwaysPrintVector | PaintState.DontPrintBorder;
           }

           MetafileEventArgs paintArgs = new(Slide, text, ((bwDisplayObject) stageObj).DrawingTheme)
           {
               Tag = link,
               State = paintState
           };
           ApplyOriginOffset(paintArgs);

           MetafileState metaState = new(
               shapeState,
               adornment,
               link,
               new PublishTextArgs(
                   service,
                   linkId,
                   textKey,
                   textData));

           using PaintLayerEventArgs args = new(
               service.ImageContext,
               null,
               RectangleF.Empty,
               Location,
               0,
               paintState,
               DrawHandleState.Selection,
               paintArgs,
               metaState,
               null,
               ((bwDisplayObject) stageObj).DrawingTheme);
           // Only text box layers can paint text; any other layer leaves no path data.
           if (Layer is not TextBoxBaseLayer layer)
           {
               return;
           }

           // Make sure the layer does not render autofonts in the metafile
           layer.OnPaintText(args);
           return;
       }

       /// <summary>
       /// Gives the top-left text anchor for ordinary text. Vertical text is anchored at the
       /// top-right and bottom-to-top text at the bottom-left, matching where each direction
       /// starts.
       /// </summary>
       protected Point CalcVarTextOffset(RectangleF bounds, ITextBoxBase box)
       {
           // Normalize the rectangle so that flipping and rotations don't cause anomalies, this is a wierd, weird edge case
           bounds = CalculateVariableTextBounds(bounds.NormalizeRectangle());

           PointF textPoint;
           switch (box.TextDirection)
           {
               case Zaldaren.Enums.TextDirection.Vertical:
                   textPoint = bounds.TopRight();
                   break;
               case Zaldaren.Enums.TextDirection.VerticalUp:
                   textPoint = bounds.BottomLeft();
                   break;
               default:
                   textPoint = bounds.TopLeft();
                   break;
           }

           return Point.Round(textPoint);
       }

       /// <summary>
       /// Same as CalcVarTextOffset but uses the shape margins and then adds the text margins,
       /// giving the origin used for HTML5 text.
       /// </summary>
       protected Point CalcAccTextOffset(RectangleF bounds, ITextBoxBase box)
       {
           // Normalize the rectangle so that flipping and rotations don't cause anomalies, this is a wierd, weird edge case
           bounds = Margins.Deflate(bounds.NormalizeRectangle());

           PointF textPoint;
           switch (box.TextDirection)
           {
               case Zaldaren.Enums.TextDirection.Vertical:
                   textPoint = bounds.TopRight();
                   break;
               case Zaldaren.Enums.TextDirection.VerticalUp:
                   textPoint = bounds.BottomLeft();
                   break;
               default:
                   textPoint = bounds.TopLeft();
                   break;
           }

           Point pt = Point.Round(textPoint);
           pt.X += TextMarginLeft;
           pt.Y += TextMarginTop;
           return pt;
       }

       /// <summary>
       /// With no rotation the top-left is returned unchanged. Otherwise the point is rotated
       /// around the centre of the layout bounds, made relative to the shape, for example layout
       /// (10,10,100,40) gives a centre of (60,30).
       /// </summary>
       private static Point CalcVectorTextOffset(RectangleF bounds, ITextBoxBase box)
       {
           // Normalize the rectangle so that flipping and rotations don't cause anomalies, this is a wierd, weird edge case
           PointF textPoint = bounds.NormalizeRectangle().TopLeft();
           Point p = Point.Round(textPoint);
           int angle = box.TextDirection.ToAngle();

           if (angle == 0)
           {
               return p;
           }

           // We need to factor in the final render position AFTER adornments have been calculated
           // if needed, this is to "hot fix" the position of text as adornments alter the shape bounds
           // and this method is not aware of that
           var layoutBounds = box.LayoutBounds;
           var dims = box.Location.NormalizeRectangle();
           // The values are truncated to int, so fractional locations can move the pivot by up to
           // a pixel.
           layoutBounds.Offset(-(int) dims.Left, -(int) dims.Top);
           int xRotOffset = layoutBounds.Left + (int) Math.Round(Math.Abs(layoutBounds.Width / 2f));
           int yRotOffset = layoutBounds.Top + (int) Math.Round(Math.Abs(layoutBounds.Height / 2f));
           p = p.RotatePoint(new Point(xRotOffset, yRotOffset), angle);
           return p;
       }

       private Point CalcTextOffset(IPlayerService service, RectangleF bounds, ITextBoxBase box)
       {
           if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
           {
               return CalcAccTextOffset(bounds, box);
           }

           if (box.HasVariableText)
           {
               return CalcVarTextOffset(bounds, box);
           }

           return CalcVectorTextOffset(bounds, box);
       }

       /// <summary>
       /// The stored export is reused only as a cache. For HTML5 a cached PNG is written to the
       /// temp folder and registered, and the cached sprite data is copied to the stage object. The
       /// returned dims are empty unless the output is HTML5.
       /// </summary>
       private RectangleF ExportEmf(MetaInfoArgs e)
       {

           var service = e.Service;
           string path = e.Filename;
           var stageObj = e.StageObject;
           string id = e.LinkId;

           // ALL emf is used as a cache, this is not a require publish path
           string cacheKey = GetPublishCacheKey(service, e.CacheKey);
           // With a null service the project's player cache is used. The HTML5 checks below still
           // dereference service.
           var flashItem = (service is null ? Project.PlayerCache : service.Cache).Get<PublishBackingStoreItem>(cacheKey);

           // If exporting a cached object and this is HTML5, we must write the file to the HTML5 directory
           // and the SWF files will link to it
           if (flashItem is not null && service.Html5)
           {
               string imageFilename = Path.Combine(Project.TempDirectory, id + ".png");
               var asset = flashItem["png"];
               if (asset is not null && asset.SaveToFile(imageFilename))
               {
                   service.AddHtml5File(imageFilename);
                   e.AltImage = imageFilename;
               }

               if (stageObj is not null)
               {
                   stageObj.ShadowSpriteIndex = flashItem.ShadowIndex;
                   stageObj.HotSpriteIndexes = flashItem.SpriteIndexes;
                   stageObj.XOffset = flashItem.XOffset;
                   stageObj.YOffset = flashItem.YOffset;
               }
           }

           using MetaInfo r = GetMetaInfo(e);
           var dims = Rectangle.Empty;
           if (service.Html5)
           {

               string filename2 = ExportHtml5(service, r, stageObj, path, id, e, ref dims);
               if (!string.IsNullOrEmpty(filename2))
               {
                   service.AddHtml5File(filename2);
                   e.AltImage = filename2;
               }
           }

           return service.Html5 ? dims : RectangleF.Empty;
       }

       /// <summary>
       /// Builds a transparent text bitmap by painting the same text twice, once on white and once
       /// on black, then recovering per-pixel alpha from the difference between the two renders.
       /// Any exception is swallowed, so on failure e.Bitmap stays unset and the caller gets no
       /// text image.
       /// </summary>
       private void TextBoxBase_Paint(object sender, MetaSourceDrawEventArgs e)
       {
           try
           {
               MetaSource source = sender as MetaSource;
               Metafile mf = (sender as MetaSource).Metafile;
               GraphicsUnit pageUnit = GraphicsUnit.Pixel;
               RectangleF mfRect = mf.GetBounds(ref pageUnit);
               PaintLayerEventArgs pe = source.PaintLayerEventArgs;
               e.Left = 0;
               e.Top = 0;

               float clipWidth = mfRect.Width;
               float clipHeight = mfRect.Height;
               // The clip rectangle is in slide coordinates: the layer bounds offset by the
               // metafile's own origin. The translate below moves that origin to 0,0 in the
               // bitmap.
               float clipX = pe.Bounds.Left + mfRect.Left;
               float clipY = pe.Bounds.Top + mfRect.Top;
               // Width and height are rounded up here but rounded to nearest for the bitmaps, so
               // for a width of 10.4 the buffer is 11 wide while the bitmap is 10; the extra
               // column is clipped away.
               Rectangle clipRect = new(
                   (int) clipX,
                   (int) clipY,
                   (int) Math.Ceiling(clipWidth),
                   (int) Math.Ceiling(clipHeight));

               TextBoxBaseLayer layer = Layer as TextBoxBaseLayer;
               using (Bitmap bitmapWhite = new((int) Math.Round(clipWidth), (int) Math.Round(clipHeight), PixelFormat.Format32bppArgb))
               {
                   using (Graphics graphics = Graphics.FromImage(bitmapWhite))
                   {
                       using BufferedGraphicsContext bufferedGraphics = new();
                       // The HDC must be released in finally before the Graphics is disposed, or
                       // later drawing on that Graphics fails.
                       IntPtr hdc = graphics.GetHdc();
                       try
                       {
                           using var currentBufferedGraphics = bufferedGraphics.Allocate(hdc, clipRect);
                           currentBufferedGraphics.Graphics.TranslateTransform(-clipX, -clipY);
                           currentBufferedGraphics.Graphics.Clear(Color.White);
                           pe.Graphics = currentBufferedGraphics.Graphics;

                           // Make sure the layer does not render autofonts in the metafile
                           layer?.OnPaintText(pe);

                           currentBufferedGraphics.Render();
                       }
                       finally
                       {
                           graphics.ReleaseHdc(hdc);
                       }
                   }

                   // Create a new bitmap, and paint the text on a black background.
                   using (Bitmap bitmap2 = new((int) Math.Round(clipWidth), (int) Math.Round(clipHeight), PixelFormat.Format32bppArgb))
                   {
                       using (Graphics graphics2 = Graphics.FromImage(bitmap2))
                       {
                           using var bufferedGraphics2 = new BufferedGraphicsContext();
                           IntPtr hdc2 = graphics2.GetHdc();
                           try
                           {
                               using var currentBufferedGraphics = bufferedGraphics2.Allocate(hdc2, clipRect);
                               currentBufferedGraphics.Graphics.TranslateTransform(-clipX, -clipY);
                               currentBufferedGraphics.Graphics.Clear(Color.Black);
                               pe.Graphics = currentBufferedGraphics.Graphics;

                               // Make sure the layer does not render autofonts in the metafile
                               layer?.OnPaintText(pe);

                               currentBufferedGraphics.Render();
                           }
                           finally
                           {
                               graphics2.ReleaseHdc(hdc2);
                           }
                       }

                       // RestoreAlpha needs both bitmaps to be the same size and painted with
                       // identical transforms; only the background colour may differ, otherwise
                       // the recovered alpha is wrong.
                       e.Bitmap = ImagingHelper.RestoreAlpha(bitmapWhite, bitmap2);
                   }
               }
           }
           catch (Exception)
           {
           }
       }

       /// <summary>
       /// Two null lists are equal, and one null list is not equal to a non-null one. Otherwise the
       /// lists must match element by element in the same order.
       /// </summary>
       private static bool PointsEqual(IList<PointF> pts1, IList<PointF> pts2)
       {
           if (pts1 is null)
           {
               return pts2 is null;
           }

           if (pts2 is null)
           {
               return false;
           }

           if (pts1.Count != pts2.Count)
           {
               return false;
           }

           return !pts1.Where((t, i) => t != pts2[i]).Any();
       }

       #endregion

    #endregion

    #region State Export

    /// <summary>
    /// Updates textShape and text only when the state shape has non-empty display and plain text
    /// that differs from the current choice. textShape also becomes the state shape whenever its
    /// text differs from the normal state, even if empty. A null tshape leaves both unchanged.
    /// </summary>
    public void GetTextFromAdornment(ITextBoxBase tshape, IShape normalShape, ref ITextBoxBase textShape, ref string text, ILanguage language)
    {
        if (tshape is null)
        {
            return;
        }

        if (Project.IsMultiLanguageProject && language is not null)
        {
            var stateText = tshape.GetTextForLanguage(language);
            var stateRawText = tshape.InternalTextForLanguage(language);
            // should calculate another string that is just plain text with no hyperlink tags or anything
            var statePlainText = tshape.GetPlainInternalTextForLanguage(language);

            // hotState has specific text
            if (!string.IsNullOrEmpty(stateText) && !string.IsNullOrEmpty(statePlainText))
            {
                // export text as a sprite or not?
                if (textShape is null || textShape.InternalTextForLanguage(language) != stateRawText)
                {
                    text = stateRawText;
                    textShape = tshape;
                }
            }

            // does not match normal state, so both must be exported
            if (normalShape is null || normalShape.GetTextForLanguage(language) != stateText)
            {
                textShape = tshape;
            }
        }
        else
        {
            // hotState has specific text
            if (!string.IsNullOrEmpty(tshape.Text) && !string.IsNullOrEmpty(tshape.InternalPlainText))
            {
                // export text as a sprite or not?
                if (textShape is null || textShape.InternalText != tshape.InternalText)
                {
                    text = tshape.InternalText;
                    textShape = tshape;
                }
            }

            // does not match normal state, so both must be exported
            if (normalShape is null || normalShape.Text != tshape.Text)
            {
                textShape = tshape;
            }
        }
    }

    /// <summary>
    /// For each adornment combination, states are applied in a fixed order (Visited, Selected,
    /// Hover, Down, drop wrong/correct, drag over, disabled), so a later matching state overrides
    /// text chosen by an earlier one.
    /// </summary>
    protected virtual void ExportObjectStates(
        bwSlideBase slide,
        IPlayerService service,
        bwStageObject stageObj,
        IShapeStateInfo state,
        List<ShapeStateAdornment> adornments,
        string initialState,
        string defaultText,
        object context)
    {
        // check and export states
        if (adornments is null || adornments.Count <= 0)
        {
            return;
        }

        ILanguage language = service.PublishSettings.Language;

        foreach (ShapeStateAdornment adornment in adornments)
        {
            string localText = defaultText;

            // assume that the normal shape and the hot shape are of the same type (a vector going to a vector)
            IShape normalShape = state.ShapeOnSlide.HasStates ? state.ShapeOnSlide.States.Default.DefaultShape : (IShape) state;

            ITextBoxBase textShape = this;
            ITextBoxBase stateShape = state.ShapeOnState as ITextBoxBase;

            if ((adornment & ShapeStateAdornment.Visited) > 0)
            {
                var defaultShapeState = States.GetState("Visited");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.Selected) > 0)
            {
                var defaultShapeState = States.GetState("Selected");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.Hover) > 0)
            {
                var defaultShapeState = States.GetState("Hover");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.Down) > 0)
            {
                var defaultShapeState = States.GetState("Down");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
            {
                var defaultShapeState = States.GetState("Drop Incorrect");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
            {
                var defaultShapeState = States.GetState("Drop Correct");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.DragOver) > 0)
            {
                var defaultShapeState = States.GetState("Drag Over");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if ((adornment & ShapeStateAdornment.Disabled) > 0)
            {
                var defaultShapeState = States.GetState("Disabled");
                stateShape = defaultShapeState.ShapeOnState as ITextBoxBase;
                GetTextFromAdornment(stateShape, normalShape, ref textShape, ref localText, language);
            }

            if (stateShape is not null)
            {
                if (string.IsNullOrEmpty(localText))
                {
                    localText = defaultText;
                }

                // for this special case the state may not actually rely on this shape but a separate shape on the slide
                IShapeStateInfo actualShapeState = state;
                // A state without its own shape may be served by a separate shape on the slide,
                // whose slide carries the state info.
                if (state.ShapeOnState is null)
                {
                    if (stateShape.Slide is IShapeStateInfo cachedStateInfo)
                    {
                        actualShapeState = cachedStateInfo;
                    }
                }

                // The name combines the prefix, the initial state, the adornment flags and
                // UniqueKey, so each combination exports under a distinct id.
                string stateName = ShapeStateAdornmentNameBuilder.BuildStateAdornmentString("txt_" + initialState, adornment) + "_" + UniqueKey;
                // Hyperlinks are exported before the state text so their ids already exist when
                // the text references them. Scrubbing skips them.
                if (!service.Scrubbing)
                {
                    if (stateShape is ITextBox hyperlinksText)
                    {
                        // make sure the hyperlinks are up to date with the text (and are text edit objects)
                        hyperlinksText.Hyperlinks.Validate();

                        // export the text with the proper language
                        var displayText = Project.IsMultiLanguageProject
                            ? hyperlinksText.GetDisplayTextForLanguage(service.PublishSettings.Language)
                            : hyperlinksText.DisplayText;

                        // add all the hyperlinks now to avoid strange errors
                        foreach (ITextHyperlink link in hyperlinksText.Hyperlinks)
                        {
                            hyperlinksText.ExportMetafile(
                                slide,
                                service,
                                state,
                                ShapeStateAdornment.None,
                                displayText,
                                link.Id.ToString(),
                                link,
                                stageObj,
                                PaintState.IsTextPrimitive | PaintState.ExportEmf,
                                context: context);
                        }
                    }
                }

                // if the state has text, it needs to be exported like this
                localText = (textShape ?? stateShape).FormatText(localText, ((bwDisplayObject) stageObj).DrawingTheme);
                stateShape.ExportMetafile(
                    slide,
                    service,
                    actualShapeState,
                    adornment,
                    localText,
                    stateName,
                    null,
                    stageObj,
                    PaintState.IsTextPrimitive | PaintState.ExportEmf,
                    textShape,
                    context);
            }
        }
    }

    #endregion

    /// <summary>
    /// Each non-adornment state is exported under "txt_&lt;state&gt;_&lt;key&gt;", with Normal
    /// renamed to _default, followed by its adornment variants. A shape with no states exports a
    /// single _default.
    /// </summary>
    protected internal override void Export(ExportShapeArgs args)
    {
        var slide = args.Slide;
        IPlayerService service = args.Service;
        bwStageObject stageObj = args.StageObject;
        object context = args.Context;

        var states = States.AsReadOnly();
        if (states.Count > 0)
        {
            var adornmentNames = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
            foreach (IShapeState state in states)
            {
                if (state.IsAdornment)
                {
                    continue;
                }

                string stateName = state.Name;

                // as of right now, force the first state to be exported as labeled like the "_default" state
                if (stateName == "Normal")
                {
                    stateName = "_default";
                }

                string text = GetDisplayText(state as IShapeStateInfo, ((bwDisplayObject) stageObj).DrawingTheme, service.PublishSettings.Language);

                // if the state is a state of state and it has a shape, use it for export rather than the normal
                // shape
                var shape = (state as IShapeStateInfo)?.ShapeOnState as ITextBoxBase ?? this;
                shape.ExportMetafile(
                    slide,
                    service,
                    state as IShapeStateInfo,
                    ShapeStateAdornment.None,
                    text,
                    "txt_" + stateName + "_" + UniqueKey,
                    null,
                    stageObj,
                    PaintState.IsTextPrimitive | PaintState.ExportEmf,
                    context: context);

                ExportObjectStates(slide, service, stageObj, state as IShapeStateInfo, adornmentNames, stateName, text, context);
            }
        }
        else
        {
            string stateName = "_default";

            string text = GetDisplayText(this, ((bwDisplayObject) stageObj).DrawingTheme, service.PublishSettings.Language);

            ExportMetafile(
                slide,
                service,
                this,
                ShapeStateAdornment.None,
                text,
                "txt_" + stateName + "_" + UniqueKey,
                null,
                stageObj,
                PaintState.IsTextPrimitive | PaintState.ExportEmf,
                context: context);
        }
    }

    private ParagraphCollection PrimaryParagraphs => paragraphs ??= new ParagraphCollection(this);

    public IParagraphs Paragraphs => LocalizedParagraphs;

    protected LocalizedCollection<ParagraphCollection> LocalizedParagraphsProperty => localizedParagraphs ??= new LocalizedCollection<ParagraphCollection>();

    /// <summary>
    /// The getter falls back to the primary paragraphs when no language-specific set exists. The
    /// setter first creates the primary collection so the localized store always has a base to set
    /// against.
    /// </summary>
    protected ParagraphCollection LocalizedParagraphs
    {
        get => LocalizedParagraphsProperty[Project?.Languages, PrimaryParagraphs];
        set
        {
            if (paragraphs is null)
            {
                paragraphs = new ParagraphCollection(this);
            }

            LocalizedParagraphsProperty.Set(Project.Languages, value, ref paragraphs);
        }
    }
}
