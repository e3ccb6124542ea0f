/*
 * Produces a text box's publish output: vector and low-resolution metafiles of the shape, an
 * optional text-only metafile, and player text data for accessible and variable text. Text is
 * loaded into a TextEditor, scaled by DocumentScaleFactor and laid out inside LayoutBounds.
 * GetTextForPublish then either embeds structured JSON text when font metrics are available or
 * falls back to HTML5 with hyperlink anchors spliced in. Variable detection matches references in
 * the plain text against project variables by name or property path. Text sizes come from
 * CalculateVariableTextBounds, which subtracts both the text margins and the shape margins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using SerilogTracing;
using Zaldaren.Translation;
using Zaldaren.Drawing;
using Resources = Zaldaren.Windows.Forms.Resources;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Ai;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Design.ErrorList.Issues;
using Color = System.Drawing.Color;
using JsonConverter = Zaldaren.Text.JsonConverter;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Globalization;
using Zaldaren.Localization;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Drawing.Imaging.Text;
using Zaldaren.Design.FindReplace;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using TextDirection = Zaldaren.Enums.TextDirection;

namespace Zaldaren.Design.Shapes;

public abstract partial class TextBoxBase : Shape, ITextBoxBase
{
    /// <summary>
    /// Tags the args with the state, adornment and hyperlink and shifts drawing by the negated left
    /// and top export margins. For example, margins with Left 4 and Top 2 give OffsetX -4 and
    /// OffsetY -2, which ApplyOriginOffset may adjust further before GetEnhMetafile renders.
    /// </summary>
    protected EnhMetafile ExportEnhMetafile(IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId,
        ITextHyperlink link, PaintState state, DrawingTheme drawingTheme)
    {
        var extArgs = new MetafileEventArgs( Slide, text, drawingTheme)
        {
            Tag = new MetafileState(shapeState,  adornment, link)
            ,State = state
        };
        var margins = GetExportMargins(Location);
        extArgs.OffsetX = -margins.Left;
        extArgs.OffsetY = -margins.Top;
        ApplyOriginOffset(extArgs);

        return GetEnhMetafile(extArgs);
    }

    /// <summary>
    /// Evaluated on every access against the root slide of the current project, with no caching.
    /// </summary>
    public bool HasVariableText => VariableTextDectector.IsVariableTextPresent(ProjectProvider.Current, Slide.RootSlide, PlainText);

    /// <summary>
    /// Returns true as soon as one reference resolves to a project variable. Returns false when the
    /// project lacks variable-text support, when the text is null or empty, or when no reference
    /// resolves.
    /// </summary>
    public bool UseDeviceFont(string plainText)
    {
        if (!Project.Supports(ProjectFeature.VariableText))
        {
            return false;
        }

        if (string.IsNullOrEmpty(plainText))
        {
            return false;
        }

        foreach (Match match in Regex.Matches(plainText, Zaldaren.Design.Triggers.Variables.VarRefRegex,
                     RegexOptions.Multiline | RegexOptions.CultureInvariant))
        {
            var variableName = match.Groups.Count > 0
                ? match.Groups[1].Value
                : match.Groups[0].Value.Replace("%", "", StringComparison.Ordinal);

            // The first resolving reference decides; any later matches are not examined.
            if (IsTextVariable(variableName))
            {
                // If variable name contains a dot it maybe a reference to a property
                // In this case IsTextVariable should return true
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An exact name lookup runs first, then a property-path lookup, so a dotted name can resolve
    /// either way. Any non-null result counts as a text variable.
    /// </summary>
    protected bool IsTextVariable(string variableName)
    {
        // this because we have a mixture of variable names that may include dots.
        var var = Project.Variables.GetVariableByName(variableName) ??
                  Project.Variables.GetVariableByPropertyPath(variableName);

        // This version has no sub-object variables to exclude.
        return var != null;
    }

    /// <summary>
    /// Applies the check to the shape's current PlainText.
    /// </summary>
    private bool UseDeviceFont()
    {
        return UseDeviceFont(PlainText);
    }

    /// <summary>
    /// Fills textData with the text position, its size, accessibility offsets and the accessible
    /// text itself. The method leaves textData untouched unless displaytext is RTF, a document
    /// state or content.
    /// </summary>
    public void ExportAccessibleText(IPlayerService service, string displaytext, bwTextData textData, string linkId,
    RectangleF? boundsOverride = null, Point? offset = null)
    {
        if (!DocumentStateHelper.IsRtf(displaytext) &&
            !DocumentStateHelper.IsDocument(displaytext) &&
            !DocumentStateHelper.IsContent(displaytext))
        {
            return;
        }


        // Math.Abs is applied because Width can be negative here.
        var textForPublish = GetTextForPublish(service, displaytext, linkId, (int)Math.Abs(Width), DocumentScaleFactor);
        var rectangle = Location;

        // Measures the area inside both the text margins and the shape margins, rounded to whole
        // units.
        var textSize = System.Drawing.Size.Round(CalculateVariableTextBounds(rectangle).Size);
        var valign = VerticalAlign == Zaldaren.Enums.VerticalAlign.Top ? eVAlign.top : VerticalAlign == Zaldaren.Enums.VerticalAlign.Bottom ? eVAlign.bottom : eVAlign.center;
        // Moves the rectangle to the origin so positions become shape-relative. For example,
        // Location (100,50,200,80) becomes (0,0,200,80), which gives a loc of (TextMarginLeft,
        // TextMarginTop) to (200-TextMarginRight, 80-TextMarginBottom).
        rectangle.Offset(-rectangle.Left, -rectangle.Top);

        // A supplied boundsOverride replaces the margin-derived rectangle entirely.
        var loc = boundsOverride ?? RectangleF.FromLTRB(rectangle.Left + TextMarginLeft, rectangle.Top + TextMarginTop,
            rectangle.Right - TextMarginRight, rectangle.Bottom - TextMarginBottom);

        // The int casts truncate fractional coordinates toward zero.
        textData.Width = (int)loc.Width;
        textData.Height = (int)loc.Height;
        textData.XPos = (int)loc.Left;
        textData.YPos = (int)loc.Top;
        textData.XAccOffset = offset?.X ?? 0;
        textData.YAccOffset = offset?.Y ?? 0;

        var scroll = false;

            // Scrolling is measured only when the language enables scroll-on-overflow, because
            // measuring lays the text out in a separate editor.
            if (ScrollOnOverflowForLanguage(service.PublishSettings.Language))
            {
                scroll = GetPublishScrollOnOverflow(displaytext, textSize.Width, textSize.Height);
            }

            // Top alignment is forced whenever bounds are overridden or the text scrolls;
            // otherwise the shape's vertical alignment is mapped, with anything other than Top or
            // Bottom becoming center.
            textData.AddAccessibleText(textSize.Width, textSize.Height,
                boundsOverride is not null || scroll ? eVAlign.top : valign,
                WrapTextForLanguage(service.PublishSettings.Language), TextShadow, null, textForPublish, scroll, id: this.GetId());
    }


    /// <summary>
    /// Returns null in four cases: variable text is unsupported, wrapping finds nothing outside
    /// combined-folder output, the text is neither RTF nor a document, or the stage object is not a
    /// bwVectorShape. Otherwise it attaches var text to the shape and positions it. In
    /// combined-folder output it also sets accessibility offsets and a per-language text reference.
    /// </summary>
    public virtual bwTextData ExportVariableText(bwSlideBase slide, IPlayerService service, string displaytext, bwStageObject stageObj,
        bwObjectData objectdata, string linkId, object context)
    {
        if(!Project.Supports(ProjectFeature.VariableText))
        {
            return null;
        }

        // This key is passed unchanged to every WrapVariableText call, including the per-language
        // ones.
        var thisPath = Slide.RootSlide.GetAbsoluteKey(context);

        var variables = Project.Variables.GetVisibleVariableInfo(Slide.RootSlide, true);
        // WrapVariableText may rewrite displaytext through ref. Its false result ends export only
        // when output is not combined into one folder.
        if (!TextBox.WrapVariableText(variables, ref displaytext, service, stageObj, thisPath) && service.LanguageOutputType != LanguageOutputType.CombinedIntoOneFolder)
        {
            return null;
        }

        //Only process Rtf text data, but activities might have plain text.
        if (!DocumentStateHelper.IsRtf(displaytext) &&
            !DocumentStateHelper.IsDocument(displaytext))
        {
            return null;
        }

        // Convert old data to empf structure

        if (objectdata != null && objectdata.TextData != null)
        {
            // Copies the legacy TextData fields into a new EmfData, replacing whatever EmfData the
            // object held. This happens before the stage-object type check below.
            var emfdata = new bwEmfData
            {
                AltText = objectdata.TextData.AltText,
                Height = objectdata.TextData.Height,
                LinkId = objectdata.TextData.LinkId,
                LMSText = objectdata.TextData.LMSText,
                Width = objectdata.TextData.Width
            };

            objectdata.EmfData = emfdata;
        }


        var textForPublish = GetTextForPublish(service, displaytext, linkId, (int)Math.Abs(Width), DocumentScaleFactor);


        var location = ImagingHelper.NormalizeRectangle(this.Location);

        // The variable-text size is taken from the normalized bounds before the move to origin. It
        // therefore excludes both margin sets.
        var varLoc = CalculateVariableTextBounds(location);
        var varTextSize = varLoc.Size;

        // After this, location is shape-relative and inset by text margins only. It supplies XPos
        // and YPos.
        location.Offset(-location.Left, -location.Top);

        //safe to apply offset now that it will not affect the variable text
        location = RectangleF.FromLTRB(location.Left + TextMarginLeft, location.Top + TextMarginTop,
            location.Right - TextMarginRight, location.Bottom - TextMarginBottom);

        //Common arguments for both accessible and non-accessible text elements

        var valign = VerticalAlign == Zaldaren.Enums.VerticalAlign.Top ? eVAlign.top : VerticalAlign == Zaldaren.Enums.VerticalAlign.Bottom ? eVAlign.bottom : eVAlign.center;

        // By this point the EmfData conversion above has already been applied to objectdata.
        if (!(stageObj is bwVectorShape shape))
        {
            return null;
        }

        // The factory receives the id and link id from AddVarText. Width and height are the
        // variable-text size, wrap and scroll follow the publish language, and the device font is
        // used when the plain text references a project variable.
        var textData = shape.AddVarText(linkId, (id, linkId) => new bwTextData(id, varTextData: textForPublish, width: (int)varTextSize.Width,
            height: (int)varTextSize.Height, valign: valign, wrap: WrapTextForLanguage(service.PublishSettings.Language), 
            textShadow:TextShadow, scroll: ScrollOnOverflowForLanguage(service.PublishSettings.Language), linkId: linkId, deviceFont: UseDeviceFont(), id: this.GetId()));

        // The int casts truncate the margin-inset origin.
        textData.XPos = (int)location.X;
        textData.YPos = (int)location.Y;

        // Any output type other than CombinedIntoOneFolder stops here with only the base text
        // data.
        if (service.LanguageOutputType != LanguageOutputType.CombinedIntoOneFolder)
        {
            return textData;
        }

        var acctextoffset = CalcAccTextOffset(location, this);
        // We then apply those offset to both x and y pos

        textData.XAccOffset = acctextoffset.X - textData.XPos;
        // Accessibility offsets are stored relative to the var-text position. For example, an
        // accessible X of 12 with XPos 5 gives XAccOffset 7.
        textData.YAccOffset = acctextoffset.Y - textData.YPos;

        // For each language, that language's display text is wrapped with the same variables and
        // path and converted exactly like the base text. The wrap result is ignored here.
        textData.VarTextRef = Zaldaren.Design.Publish.LanguageReferenceHelper.CreateLanguageHtml5TextReference(service, shape, slide.Slide,
            language =>
            {
                var displayTextForLang = GetDisplayTextForLanguage(language);

                TextBox.WrapVariableText(variables, ref displayTextForLang, service, stageObj, thisPath);

                return GetTextForPublish(service, displayTextForLang, linkId, (int)Math.Abs(Width),
                    DocumentScaleFactor).AsLanguageStringValue;
            });

        return textData;
    }

    /// <summary>
    /// Lays out the display text at document scale within LayoutBounds and compares its natural
    /// height at the given width to the available height. For example, a natural height of 130
    /// against 120 means scroll. The editor is disposed on return.
    /// </summary>
    private bool GetPublishScrollOnOverflow(string displayText, int width, int height)
    {
        using var editor = new TextEditor(this);
        editor.LoadRtfOrState(displayText);
        editor.Control.Document.Scale = DocumentScaleFactor;
        editor.Control.LayoutBounds = LayoutBounds;
        editor.Control.UpdateLayout();
        
        var naturalHeight = editor.Control.GetNaturalHeight(width);
        
        return naturalHeight > height;
    }

    /// <summary>
    /// Gives the same rounded size that ExportAccessibleText uses for its text.
    /// </summary>
    internal Size GetTextSize()
    {
        var rectangle = Location;

        return System.Drawing.Size.Round(CalculateVariableTextBounds(rectangle).Size);
    }

    /// <summary>
    /// The editor is not disposed here, so the caller owns it and must dispose it.
    /// </summary>
    internal TextEditor GetTextEditor(ILanguage language = null)
    {
        var editor = new TextEditor(this);
        LoadTextReaderForLanguage(editor.Control, language);
        return editor;
    }
    
    /// <summary>
    /// A null language uses DisplayText and the default per-language settings. Every format
    /// property is set before UpdateLayout so the layout reflects all of them. Autofit maps only
    /// Resize to TextAutofit.Resize; everything else becomes None.
    /// </summary>
    internal void LoadTextReaderForLanguage(ITextReader textReader, ILanguage language)
    {
        var displayText = language != null ? GetDisplayTextForLanguage(language) : DisplayText;
        textReader.LoadRtfOrState(displayText);
        textReader.Document.Scale = DocumentScaleFactor;
        textReader.TextDirection = TextDirection;
        textReader.VerticalAlignment = VerticalAlign;
        textReader.Wrap = WrapTextForLanguage(language);
        textReader.Autofit = DrawAutofitForLanguage(language) == Autofit.Resize ? TextAutofit.Resize : TextAutofit.None;
        textReader.ScrollOnOverflow = ScrollOnOverflowForLanguage(language);
        textReader.LayoutBounds = LayoutBounds;
        textReader.UpdateLayout();
    }

    /// <summary>
    /// For example, a 200x80 rectangle at (10,10) with text margins of 5 and shape margins of 2 on
    /// each side gives a 186x66 rectangle at (17,17).
    /// </summary>
    private RectangleF CalculateVariableTextBounds(RectangleF shapeBounds)
    {
        var location = ImagingHelper.NormalizeRectangle(shapeBounds);

        location.Width -= (TextMarginLeft + TextMarginRight + Margins.Left + Margins.Right);
        location.Height -= (TextMarginTop + TextMarginBottom + Margins.Top + Margins.Bottom);
        location.X += TextMarginLeft + Margins.Left;
        location.Y += TextMarginTop + Margins.Top;

        return location;
    }

    /// <summary>
    /// Uses this shape as the format source together with its own LayoutBounds.
    /// </summary>
    public IVarTextData GetTextForPublish(IPlayerService service, string displaytext, string linkId, int width, float scaleFactor)
    {
        // This code path only used for accessible text and variable text.
        return GetTextForPublish(service, displaytext, linkId, width, scaleFactor, this, LayoutBounds);
    }

    public IVarTextData GetTextForPublish(IPlayerService service, string displaytext, string linkId, int width,
        float scaleFactor, ITextBaseFormat textBaseFormat, Rectangle layoutBounds)
    {
        // Non-HTML5 output gets null text data, and no editor is created.
        if (!service.Html5)
        {
            return VarTextDataHelper.FromNull();
        }

        using var editor = new TextEditor(textBaseFormat);
        editor.LoadRtfOrState(displaytext, new TextStyles.Model.TextStyleFactory(Slide), ThemeTextStyleFactory);
        editor.Control.Document.Scale = scaleFactor;
        editor.Control.LayoutBounds = layoutBounds;
        editor.Control.UpdateLayout();

        Func<string, bool> isTextVariable = IsTextVariable;

        // With font metrics available, structured embedding is used. If the control is not a
        // TextPane, EmbedTextData receives null and returns null text data.
        if (editor.Control.CanGetFontMetrics)
        {
            var textPane = editor.Control as TextPane;
            if (textPane != null)
            {
                textPane.LayoutBounds = layoutBounds;
            }

            return EmbedTextData(service, textPane, isTextVariable, linkId, TextDirection);
        }

        // The fallback converts to HTML5 at the given width and unescapes "&amp;". The service may
        // then rewrite the text for embedding through ref, and hyperlink anchors are added last.
        var htmlText = editor.Control.ToFormattedText(width, TextConvertType.Html5);
        htmlText = htmlText.Replace("&amp;", "&", StringComparison.Ordinal);

        service.AddTextToEmbed(ref htmlText, PlayerTextType.Html, isTextVariable);

        htmlText = AddHyperLinksToVarText(htmlText, linkId, displaytext);
        return VarTextDataHelper.FromHtml5String(htmlText);
    }

    /// <summary>
    /// Converts the document content to a JObject, collects the pane's text records, and passes
    /// both to the service. The returned data is re-encoded with EncodeVarText.
    /// </summary>
    public static IVarTextData EmbedTextData(IPlayerService service, TextPane pane,
        Func<string, bool> isTextVariable, string linkId, TextDirection direction)
    {
        if (pane == null)
        {
            return VarTextDataHelper.FromNull();
        }
        var records = new TextRecords();
        
        var textControl = pane.Editor;
        var json = new JsonConverter(textControl.Document.Content,
            textControl.Document.ThemeStyle, textControl.FontCache, textControl.ColorFactory,
            textControl.ScriptAnalysis, textControl.TextStyleFactory);
        var surely = json.ConvertedJObject;

        pane.ProvideText(records);

        var textData = service.AddJObjectTextToEmbed(surely, PlayerTextType.Html, isTextVariable, pane, linkId, direction, records);

        var resultTextData = VarTextDataHelper.FromModifiedJObject(textData, JsonConverter.EncodeVarText);
        
        
        return resultTextData;
    }

    /// <summary>
    /// Wraps underlined HTML segments that match a hyperlink's text in an anchor to event:LinkId.
    /// Only ITextBox shapes with hyperlinks are processed. Links are skipped when they have no
    /// trigger guid, when the trigger is not an IHyperLinkTrigger, or when the document state has
    /// no text for them.
    /// </summary>
    protected internal string AddHyperLinksToVarText(string htmlText, string baseLinkId, string documentState)
    {
        if (this is not ITextBox)
        {
            return htmlText;
        }
        var hyperlinks = (this as ITextBox)?.Hyperlinks;

        if (hyperlinks == null || hyperlinks.Count == 0)
        {
            return htmlText;
        }

        using var editor = new TextEditor(this);
        editor.LoadRtfOrState(documentState);

        // Hyperlink text is read from documentState, not from htmlText, so the match compares
        // against the link text as stored.
        var processedLinks = editor.Control.Document.Hyperlinks.Hyperlinks.ToList();

        foreach (ITextHyperlink tLink in hyperlinks)
        {
        
            if (tLink.TriggerGuid == Guid.Empty)
            {
                continue;
            }
        
            if (this.Triggers.FindTriggerByGuid(tLink.TriggerGuid) is not IHyperLinkTrigger trigger)
            {
                continue;
            }
        
            // Matches are recomputed for each hyperlink because earlier links may already have
            // changed htmlText.
            var allValuesInHtml = Regex.Matches(htmlText, "<u\\>(.+?)\\<\\/u\\>",
                RegexOptions.Multiline | RegexOptions.CultureInvariant);
        
            var matchingUnderlinedTextInDocState =
                processedLinks.FirstOrDefault(item => item.Id == tLink.Id);
        
            if (matchingUnderlinedTextInDocState == null || string.IsNullOrEmpty(matchingUnderlinedTextInDocState.Text))
            {
                continue;
            }
        
            // this is in reverse order so all the string index positions are still valid at the time they are inserted
            foreach (var match in allValuesInHtml.Cast<Match>().Reverse())
            {
                // A segment matches when it equals the link text wrapped in <u> tags, in either
                // HTML-encoded or raw form.
                if (string.CompareOrdinal(match.Value, "<u>" + HtmlConverter.HtmlEncode(matchingUnderlinedTextInDocState.Text) + "</u>") != 0 &&
                    string.CompareOrdinal(match.Value, "<u>" + matchingUnderlinedTextInDocState.Text + "</u>") != 0)
                {
                    continue;
                }
                
                // The removed segment is reinserted inside the anchor, so the <u> tags end up
                // within the link.
                htmlText = htmlText.Remove(match.Index, match.Length);

                // A trigger without a LinkId is given the hyperlink id here, which changes the
                // trigger during export. Later matches reuse that id.
                if (string.IsNullOrEmpty(trigger.LinkId))
                {
                    trigger.LinkId = tLink.Id.ToString();
                }

                htmlText = htmlText.Insert(match.Index, $"<a href='event:{trigger.LinkId}'>{match.Value}</a>");
            }
        }

        return htmlText;
    }

    /// <summary>
    /// Renders a vector metafile and a low-resolution metafile and unions their bounds. When text
    /// is requested and PlainText is non-empty, the layer also draws a text-only metafile. Whether
    /// that metafile is published depends on animations and variable text. The final bounds always
    /// include (0,0,Width,Height).
    /// </summary>
    protected override MetaInfo GetMetaInfo(MetaInfoArgs e)
    {
        var service = e.Service;
        var shapeState = e.ShapeState;
        var adornment = e.Adornment;
        var linkId = e.LinkId;
        var text = e.Text;
        var link = e.Link;

        // Previewing adds ExportPlayer to every render below.
        var stateFlags = PaintState.DrawCompact | (service.Previewing ? PaintState.ExportPlayer : PaintState.None);
        var opaqueMask = e.OpaqueMask ? PaintState.OpaqueMask : PaintState.None;
        var emfdata = ExportEnhMetafile(shapeState, adornment, text, linkId, link, PaintState.DrawVectored | PaintState.DrawMetafile | stateFlags | opaqueMask, e.DrawingTheme);
        var metafile = emfdata.Metafile;
        var bounds0 = metafile.GetBounds();
        var (width, height) = (bounds0.Width, bounds0.Height);

        // A metafile with zero width or height takes the shape's Size; its location is kept.
        if (width == 0 || height == 0)
        {
            bounds0.Size = Size;
        }

        var emfdataLowRes = ExportEnhMetafile(shapeState, adornment, text, linkId, link, PaintState.DrawVectored | PaintState.DrawMetafileLowRes | stateFlags | opaqueMask, e.DrawingTheme);
        var metafileLowRes = emfdataLowRes.Metafile;
        var bounds1 = metafileLowRes.GetBounds();

        bounds0 = RectangleF.Union(bounds0, bounds1);

        if (e.IncludeText && !string.IsNullOrEmpty(PlainText))
        {
            var stateFlagsWithTextProviding =  PaintState.PreserveTransform | stateFlags;

            // Animated shapes draw the base without animations; all other shapes draw both the
            // text and the base.
            stateFlagsWithTextProviding = HasFirstLevelAnimations
                ? stateFlagsWithTextProviding | PaintState.DrawBaseWithgOutAnimations
                : stateFlagsWithTextProviding | PaintState.DrawText | PaintState.DrawBase;

            //Draw text programatically
            var extArgs = new MetafileEventArgs(Slide, text, e.DrawingTheme)
            {
                Tag = link, State = stateFlagsWithTextProviding
            };

            ApplyOriginOffset(extArgs);

            var rectLoc = Location;

            // This 1x1 bitmap graphics only constructs the args; drawing is redirected to g1
            // below.
            using var bmp = new Bitmap(1, 1);
            using var g = Graphics.FromImage(bmp);

            using var extArgs1 = new PaintLayerEventArgs(service.ImageContext, g, RectangleF.Empty,
                rectLoc, 0, stateFlagsWithTextProviding, DrawHandleState.Normal, extArgs
                , new MetafileState(shapeState, adornment, link), null, e.DrawingTheme);
            var textOnlyEmf = new EnhMetafile();
            var textOnlyEmfRaster = textOnlyEmf.Metafile;
            using (var g1 = Graphics.FromImage(textOnlyEmfRaster))
            {
                // The origin is shifted by the negated left and top, plus the width or height when
                // negative. For example, Left 100 and Width -40 give an X offset of -140.
                var metafileOriginOffsetX = -rectLoc.Left;
                var metafileOriginOffsetY = -rectLoc.Top;

                if (rectLoc.Width < 0)
                {
                    metafileOriginOffsetX +=  rectLoc.Width;
                }
                if (rectLoc.Height < 0)
                {
                    metafileOriginOffsetY +=  rectLoc.Height;
                }

                g1.TranslateTransform(metafileOriginOffsetX, metafileOriginOffsetY);

                extArgs1.Graphics = g1;

                // Only a TextBoxBaseLayer paints text; with any other layer the text-only metafile
                // stays empty.
                if (Layer is TextBoxBaseLayer tLayer)
                {
                    tLayer.OnPaintText(extArgs1);
                }
            }

            var bounds = textOnlyEmf.GetBounds();
            bounds0 = RectangleF.Union(bounds0, bounds);

            MetaSource[] metaSources;
            EnhMetafile[] emfs;

            // while animating shapes we want to snapshot the text but animate the shape
            if (HasFirstLevelAnimations)

            {
                // With animations, only the shape metafiles are published and the text metafile is
                // disposed.
                metaSources = MetaSource.FromMetafiles(new System.Drawing.Imaging.Metafile[] {
                    metafile, metafileLowRes
                }, Location);
                emfs = new[] { emfdata, emfdataLowRes };
                textOnlyEmf.Dispose();
            }
            else
            {
                // if it has variable text we need to override the text
                // because the text in the metafile is using a variable name not the variable value
                if (!HasVariableText)
                {
                    // The third source is marked as vectored text and given the direction, plain
                    // text, paint handler and paint args.
                    metaSources = MetaSource.FromMetafiles(
                        new System.Drawing.Imaging.Metafile[] { metafile, metafileLowRes, textOnlyEmfRaster }, Location);
                    
                    metaSources[2].Text = true;
                    metaSources[2].TextDirection = (Zaldaren.Drawing.TextDirection)TextDirection;
                    metaSources[2].Vectored = true;
                    metaSources[2].PlainText = PlainText;
                    metaSources[2].Paint += TextBoxBase_Paint;
                    metaSources[2].PaintLayerEventArgs = extArgs1;
                    emfs = new[] { emfdata, emfdataLowRes, textOnlyEmf };
                }
                else
                {
                    // With variable text, the text metafile is dropped and disposed.
                    metaSources = MetaSource.FromMetafiles(new System.Drawing.Imaging.Metafile[] {
                        metafile, metafileLowRes
                    }, Location);
                    emfs = new[] { emfdata, emfdataLowRes };
                    textOnlyEmf.Dispose();
                }
            }

            // The first source is always raster; the second is vectored according to the default
            // state.
            metaSources[0].Vectored = false;
            metaSources[1].Vectored = EmfVectored(GetDefaultState());

            var fullBounds0 = RectangleF.Union(bounds0, new RectangleF(0, 0, Width, Height));

            MetaInfo info = new(metaSources, emfs, fullBounds0);

            return info;
        }

        // Without text, only the two shape metafiles are published, with the same vectored
        // settings as above.
        var metaSources0 = MetaSource.FromMetafiles(
            new System.Drawing.Imaging.Metafile[] { metafile, metafileLowRes }, Location);
        metaSources0[0].Vectored = false;
        metaSources0[1].Vectored = EmfVectored(GetDefaultState());

        var emfs0 = new[] { emfdata, emfdataLowRes };
        var fullBounds = RectangleF.Union(bounds0, new RectangleF(0, 0, Width, Height));
        return new(metaSources0, emfs0, fullBounds);
    }

    /// <summary>
    /// Derived shapes can override this; here any non-empty PlainText counts.
    /// </summary>
    protected virtual bool ShouldExportText()
    {
        return !string.IsNullOrEmpty(PlainText);
    }

}
