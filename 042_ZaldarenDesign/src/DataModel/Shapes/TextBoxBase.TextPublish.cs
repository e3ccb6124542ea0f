/*
 * Publishes a text box's content for the player. It turns rich text or document state into HTML
 * markup, works out bounds inside the margins and the vertical alignment, and writes these into
 * player text data or variable-text objects. ExportAccessibleText and ExportVariableText both call
 * GetHtmlText. GetHtmlText lays the text out in a temporary TextEditor using the shape's scale
 * factor and layout bounds. On the SWF path, AddHyperLinksToVarText then wraps underlined runs
 * that match trigger hyperlinks in event anchors. GetMetaInfo renders the shape into two or three
 * enhanced metafiles and merges their bounds into one rectangle.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.Shapes;
using static Zaldaren.Design.Layouts;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.FindReplace;




namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, ITextBoxBase where TModel : TextBoxBaseShapeModel, new()
    {
        /// <summary>
        /// Fills textData with a position and size relative to the shape's own origin, then adds
        /// accessible text to it; scrolling and vertical alignment are resolved along the way.
        /// </summary>
        public void ExportAccessibleText(IPlayerService service, string displaytext, bwTextData textData, string linkId, RectangleF? boundsOverride = null, Point? offset = null)
        {
            // Accepts RTF (text starting with "{\rtf") and anything DocumentStateHelper recognises
            // as document state or content; for any other text it returns early and leaves
            // textData unchanged.
            if ((!displaytext.StartsWith("{\\rtf") && !DocumentStateHelper.IsDocument(displaytext)) && !DocumentStateHelper.IsContent(displaytext))
                return;

            var fscaleFactor = DocumentScaleFactor;

            string htmlText, htmlText5;
            // The absolute value is taken because Width can be negative, for example on a flipped
            // shape; the cast to int then truncates the fraction.
            GetHtmlText(service, displaytext, linkId, (int)Math.Abs(Width), fscaleFactor, out htmlText, out htmlText5);

            // Get the shape bounds
            var sh = Location;

            // We need to compute the variable text shapes boundaries/metrics
            var deviceIndependentMeasurement = CalculateVariableTextBounds(sh);
            // Size.Round rounds each dimension to the nearest integer, so a measured 120.6 x 40.4
            // becomes 121 x 40.
            var virtualSize = System.Drawing.Size.Round(deviceIndependentMeasurement.Size);

            eVAlign valign;

            // Any value other than Center or Bottom, including Top, maps to the player's top
            // alignment.
            switch (VerticalAlign)
            {
                case VerticalAlign.Center:
                    valign = eVAlign.center;
                    break;
                case VerticalAlign.Bottom:
                    valign = eVAlign.bottom;
                    break;
                default:
                    valign = eVAlign.top;
                    break;
            }

            // We use the MetaSources Location to determine the top/left as we need the origin and width/height for our current requirements.  
            var boundingrect = Location;
            // Offsetting by its own left and top moves the rectangle to 0,0 and keeps its size.
            // For example, Location (50,30,200,100) becomes (0,0,200,100), and text margins of 5
            // on every side then give (5,5,190,90).
            boundingrect.Offset(-boundingrect.Left, -boundingrect.Top);

            // We need to add margins
            boundingrect = boundsOverride ?? RectangleF.FromLTRB(
                boundingrect.Left + TextMarginLeft,
                boundingrect.Top + TextMarginTop,
                boundingrect.Right - TextMarginRight,
                boundingrect.Bottom - TextMarginBottom);

            // Note we are cutting off the floating point fractionals, we do this on other objects too.
            textData.Width = (int)boundingrect.Width;
            // These casts truncate toward zero, so a width of 190.8 is written as 190.
            textData.Height = (int)boundingrect.Height;
            textData.XPos = (int)boundingrect.Left;
            textData.YPos = (int)boundingrect.Top;
            // Each accessibility offset axis is 0 when no offset point is passed.
            textData.XAccOffset = offset?.X ?? 0;
            textData.YAccOffset = offset?.Y ?? 0;

            // Scrolling is published only when ScrollOnOverflow is set and the laid-out text is
            // taller than the measured virtual height.
            var publishScroll = false;
            if (ScrollOnOverflow)
                publishScroll = GetPublishScrollOnOverflow(displaytext, virtualSize.Width, virtualSize.Height);

            // Alignment is forced to top whenever the bounds are overridden or scrolling is
            // published. The translation-unit Id ties this text to its translation entry.
            textData.AddAccessibleText(virtualSize.Width, virtualSize.Height,
                (!boundsOverride.HasValue && !publishScroll) ? valign : eVAlign.top, // we don't want to use valign if they are over riding the bounds e.g. Table Cells
                WrapText, TextShadow, htmlText, htmlText5, publishScroll, ((ITranslationUnit)this).Id);
        }

        /// <summary>
        /// Returns null when the project lacks variable text support, when WrapVariableText returns
        /// false, when the wrapped text is neither RTF nor document state, or when stageObj is not
        /// a bwVectorShape. Otherwise it adds variable text to the vector shape and returns the
        /// text data it created.
        /// </summary>
        public virtual bwTextData ExportVariableText (bwSlideBase slide, IPlayerService service,
            string displaytext, bwStageObject stageObj, bwObjectData objectdata,
            string linkId, object context)
        {
            if (!Project.Supports(ProjectFeature.VariableText))
                return null;

            // The root slide's absolute key for this context serves as the filter for variable
            // wrapping.
            var filter = ((ICollectionItem)Slide.RootSlide).GetAbsoluteKey(context);

            // WrapVariableText receives displaytext by ref and may rewrite it; every later step
            // works on the rewritten text.
            if (TextBox<TextBoxShapeModel>.WrapVariableText(Project.Variables.GetVisibleVariableInfo(Slide.RootSlide, true), ref displaytext, service, stageObj, filter)) // true: Only Required for prior quizzes - we now check if the variable is visible
            {
                // Only RTF or document state passes here; unlike ExportAccessibleText, content
                // alone is not accepted.
                if (displaytext.StartsWith("{\\rtf") || DocumentStateHelper.IsDocument(displaytext))
                {
                    // Add the emf version of the text for Identifying the bounds for Sticky Note Working with shapes
                    if (objectdata != null && objectdata.TextData != null)
                    {
                        // The new emf record copies alt text, size, link id and LMS text from the
                        // existing TextData, so it matches the text record it sits beside.
                        var emfData = new bwEmfData();
                        emfData.AltText = objectdata.TextData.AltText;
                        emfData.Height = objectdata.TextData.Height;
                        emfData.LinkId = objectdata.TextData.LinkId;
                        emfData.LMSText = objectdata.TextData.LMSText;
                        emfData.Width = objectdata.TextData.Width;
                        objectdata.EmfData = emfData;
                    }

                    GetHtmlText(service, displaytext, linkId, (int)Math.Abs(Width), DocumentScaleFactor, out var htmlText,
                        out var htmlText5);

                    // Get the shape bounds
                    var sh = Location;

                    // We need to compute the variable text shapes boundaries/metrics
                    var deviceIndependentMeasurement = CalculateVariableTextBounds(sh);
                    // virtualSize stays floating point here and is truncated by the int casts
                    // below, where ExportAccessibleText rounds instead.
                    var virtualSize = deviceIndependentMeasurement.Size;


                    // We use the MetaSources Location to determine the top/left as we need the origin and width/height for our current requirements.  
                    var boundingrect = Location;
                    boundingrect.Offset(-boundingrect.Left, -boundingrect.Top);

                    // We need to add margins
                    boundingrect = RectangleF.FromLTRB(
                        boundingrect.Left + TextMarginLeft,
                        boundingrect.Top + TextMarginTop,
                        boundingrect.Right - TextMarginRight,
                        boundingrect.Bottom - TextMarginBottom);


                    // Starting from top means Top and any other value need no case of their own.
                    var valign = eVAlign.top;
                    switch (VerticalAlign)
                    {
                        case VerticalAlign.Center:
                            valign = eVAlign.center;
                            break;
                        case VerticalAlign.Bottom:
                            valign = eVAlign.bottom;
                            break;
                    }

                    // When the stage object is not a vector shape, execution falls through to the
                    // final null return.
                    var shape = stageObj as bwVectorShape;
                    if (shape != null)
                    {
                        // The factory lambda passes every argument unchanged to the player
                        // service's CreateTextData, so the shape builds its text data through the
                        // service.
                        var txt = shape.AddVarText(linkId, (int) virtualSize.Width, (int) virtualSize.Height, valign,
                            WrapText, TextShadow, ScrollOnOverflow,
                            htmlText, htmlText5,
                            (id1, vartext, html5vartext, width, height1, valign1, wordwrap, textShadow, scrollOnOverflow, linkId1, useDeviceFont, translationUnitId) =>
                                service.Factory.CreateTextData(id1, vartext, html5vartext, width, height1, valign1,
                                    wordwrap, textShadow, scrollOnOverflow, linkId1, useDeviceFont, translationUnitId), UseDeviceFont(), ((ITranslationUnit)this).Id);

                        // Note we are using XPos and YPos instead of padding.
                        txt.XPos = (int) boundingrect.X;
                        // The margin offset is carried in the position. With a left margin of 5
                        // and a top margin of 8, XPos is 5 and YPos is 8.
                        txt.YPos = (int) boundingrect.Y;

                        return txt;

                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Lays the text out in a temporary editor with the shape's scale and layout bounds. It
        /// reports overflow when the natural height at the given width is greater than the given
        /// height. For example, a natural height of 130 at width 200 against a height of 100 gives
        /// true.
        /// </summary>
        private bool GetPublishScrollOnOverflow(string displaytext, int width, int height)
        {
            if (!ScrollOnOverflow)
                return false;

            using (var editor = new TextEditor(this))
            {
                // Always reload the documentState due to image reference relations
                editor.LoadRtfOrState(displaytext);

                // Be sure to use the same
                editor.Control.Document.Scale = DocumentScaleFactor;
                editor.Control.LayoutBounds = LayoutBounds;
                editor.Control.UpdateLayout();

                // The test is strictly greater than, so text that exactly fills the height does
                // not scroll.
                return editor.Control.GetNaturalHeight(width) > height;
            }
        }

        /// <summary>
        /// Calculates the bounds for variable text inside the text margins and the margins.
        /// </summary>
        private RectangleF CalculateVariableTextBounds(RectangleF shapeBounds)
        {
            // The calcuated shape bounds
            var sh = ImagingHelper.NormalizeRectangle(shapeBounds);

            // Both the text margins and the shape Margins are removed from the size and added to
            // the origin. For example, a normalised rectangle (10,20,200,100) with text margins of
            // 5 and Margins of 2 on every side gives width 186, height 86, X 17 and Y 27.
            sh.Width -= TextMarginLeft + TextMarginRight + Margins.Left + Margins.Right;
            sh.Height -= TextMarginTop + TextMarginBottom + Margins.Top + Margins.Bottom;
            sh.X += TextMarginLeft + Margins.Left;
            sh.Y += TextMarginTop + Margins.Top;

            return sh;
        }

        /// <summary>
        /// Uses this shape as the text format and its own LayoutBounds.
        /// </summary>
        public void GetHtmlText (IPlayerService service, string displaytext, string linkId, int width,
            float scaleFactor, out string html, out string html5)
        {
            GetHtmlText(service, displaytext, linkId, width, scaleFactor, this, LayoutBounds, out html, out html5);
        }

        /// <summary>
        /// Both outputs start as null and stay null for any output the service does not request
        /// (Swf or Html5).
        /// </summary>
        public void GetHtmlText(IPlayerService service, string displaytext, string linkId, int width,
            float scaleFactor, ITextBaseFormat textBaseFormat, Rectangle layoutBounds, out string html, out string html5)
        {
            html5 = null;
            html = null;
            // Quiz variables are fixed before anything else. The fixed text is also the document
            // state that the hyperlink pass reloads, so link lookup sees the same content.
            displaytext = Project.Variables.FixQuizVariables(displaytext);

            using (var editor = new TextEditor(textBaseFormat))
            {
                // Always reload the documentState due to image reference relations
                editor.LoadRtfOrState(displaytext, new TextStyleFactory(Slide), ThemeTextStyleFactory);

                // Be sure to use the same
                editor.Control.Document.Scale = scaleFactor;
                // Layout bounds and scale must be set before UpdateLayout, because wrapping and
                // measurement depend on them.
                editor.Control.LayoutBounds = layoutBounds;
                editor.Control.UpdateLayout();

                // The footprint HTML is registered for embedding before any entities are decoded,
                // so the embedded copy keeps its encoded form while the returned string does not.
                if (service.Swf)
                {
                    html = editor.Control.ToHtml(width, TextConvertType.FootPrintHtml);

                    service.AddTextToEmbed(html, PlayerTextType.Html);
                    // Only &amp; and &quot; are decoded here; other entities such as &lt; stay
                    // encoded.
                    html = html.Replace("&amp;", "&");
                    html = html.Replace("&quot;", "\"");
                    // The hyperlink pass compares both the encoded and the raw link text, so it
                    // can still match on this partly decoded string.
                    html = AddHyperLinksToVarText(html, linkId, displaytext);
                }

                if (service.Html5)
                {
                    // Without font metrics the Html5Html form is produced; with metrics the
                    // SolidHtml form is produced together with text records.
                    if (!editor.Control.CanGetFontMetrics)
                    {
                        // We need this version for Android
                        html5 = editor.Control.ToHtml(width, TextConvertType.Html5Html);
                        html5 = html5.Replace("&amp;", "&");

                        // AddTextToEmbed takes html5 by ref and may replace it, so hyperlinks are
                        // added to whatever it returns.
                        service.AddTextToEmbed(ref html5, PlayerTextType.Text, IsTextVariable);

                        html5 = AddHyperLinksToVarText(html5, linkId, displaytext);
                    }
                    else
                    {
                        // This should match and work out to be correct if measure strings measure exactly the size of GDI+.  
                        // Otherwise people should just include PDF output.
                        html5 = editor.Control.ToHtml(width, TextConvertType.SolidHtml);

                        // We also need to add a simple text version for Variable text and search data
                        var records = new TextRecords();
                        // The Document should know its exact metrics when rendering
                        editor.Control.LayoutBounds = layoutBounds;
                        (editor.Control as ITextProvider)?.ProvideText(records);

                        // The text records are filled only when the control implements
                        // ITextProvider; otherwise an empty set is passed. html5 is passed by ref
                        // and may be rewritten. This branch does not run the hyperlink pass.
                        service.AddJsonTextToEmbed(ref html5, PlayerTextType.Text, IsTextVariable, editor.Control,
                            linkId, TextDirection, records);
                    }
                }
            }
        }

        /// <summary>
        /// Adds any variable text specific hyperlinks. 
        /// </summary>
        protected internal string AddHyperLinksToVarText(string htmlText, string baselinkId, string documentState)
        {
            // Works only for an ITextBox with at least one hyperlink; in every other case the
            // input HTML is returned unchanged.
            if (this is ITextBox)
            {
                IHyperlinkList hyperlinkap = ((ITextBox) this).Hyperlinks;
                if (hyperlinkap != null && hyperlinkap.Count > 0)
                {
                    using (TextEditor editor = new TextEditor(this))
                    {
                        editor.LoadRtfOrState(documentState);
                        // The document is reloaded from its state so that each trigger link's
                        // visible text can be found by Id.
                        List<IHyperlink> Hyperlinks = editor.Control.Document.Hyperlinks.Hyperlinks.ToList();
                        // Only links with a non-empty TriggerGuid whose trigger is an
                        // IHyperLinkTrigger are wrapped.
                        foreach (ITextHyperlink tlink in hyperlinkap)
                        {
                            // check for a trigger inside the textbox
                            if (tlink.TriggerGuid != Guid.Empty)
                            {
                                var triggerObject = Triggers.FindTriggerByGuid(tlink.TriggerGuid) as IHyperLinkTrigger;
                                if (triggerObject != null)
                                {
                                    // The lazy pattern captures each <u>...</u> run separately,
                                    // even when runs sit next to each other.
                                    var matches = Regex.Matches(htmlText, "<u\\>(.+?)\\<\\/u\\>",RegexOptions.Multiline|RegexOptions.CultureInvariant);
                                    
                                    
                                    // The loop variable is copied into a local before the lambda
                                    // below captures it.
                                    var tlink1 = tlink;
                                    var foundHyperLink = Hyperlinks.FirstOrDefault(item => item.Id == tlink1.Id);
                                    if (foundHyperLink != null && !string.IsNullOrEmpty(foundHyperLink.Text))
                                    {
                                        // Matches are handled last to first, so an edit at a later
                                        // index does not shift earlier matches. With matches at 10
                                        // and 40, the one at 40 is rewritten first and index 10 is
                                        // still valid.
                                        foreach (Match match in Enumerable.Cast<Match>(matches).Reverse())
                                        {
                                            // A match counts only if it is ordinally equal to the
                                            // link text wrapped in <u> tags, either HTML-encoded
                                            // or raw.
                                            if (string.CompareOrdinal(match.Value,
                                                    "<u>" + HtmlConverter.HtmlEncode(foundHyperLink.Text) + "</u>") == 0
                                                || string.CompareOrdinal(match.Value,"<u>" + foundHyperLink.Text + "</u>") == 0)
                                            {
                                                // Removing the run and inserting at the same index
                                                // wraps it in place: <u>Go</u> becomes <a
                                                // href='event:ID'><u>Go</u></a>.
                                                htmlText = htmlText.Remove(match.Index, match.Length);

                                                // A trigger without a LinkId is given the
                                                // hyperlink's Id string. The trigger object itself
                                                // is changed, so later calls reuse that value.
                                                if (string.IsNullOrEmpty(triggerObject.LinkId))
                                                {
                                                    // We set this as we need to do it ourselves as the textbase will do.  
                                                    triggerObject.LinkId = tlink.Id.ToString();
                                                }
                                                htmlText = htmlText.Insert(match.Index,
                                                    string.Format("<a href='event:{0}'>{1}</a>", triggerObject.LinkId, match.Value));
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }

            return htmlText;
        }

        /// <summary>
        /// Renders the shape into metafiles: a first pass with two-pass ink alignment, a second
        /// pass with intrinsic colours, and optionally a third pass with text only. It returns
        /// these as MetaInfo together with the union of their bounds.
        /// </summary>
        protected override Shape<TModel>.MetaInfo GetMetaInfo(Shape<TModel>.MetaInfoArgs e)
        {

            var service = e.Service; 
            var shapeState = e.ShapeState; 
            var adornment = e.Adornment; 
            var linkId = e.LinkId; 
            var text = e.Text; 
            var link = e.Link; 


            // default(PaintState) adds no flags when combined with |, so previewing and the opaque
            // mask only add ExportImage or UseBackgroundColor when they apply.
            var previewingState = service.Previewing ? PaintState.ExportImage : default(PaintState);
            var opaqueMask = e.OpaqueMask ? PaintState.UseBackgroundColor : default(PaintState);

            // Textbox margin correction amount
            var org = PointF.Empty;

            // This is used for external shape renderers, I don't believe there is support for editing textboxes externally.
            var editor = PaintState.TextEditorClipMask;

            var meta1mf = ExportEnhMetafile(shapeState, adornment, text, linkId, link, PaintState.TwoPassInkSpaceAlignment | editor | previewingState | opaqueMask, e.DrawingTheme);
            var meta1mft = meta1mf.Metafile;
            var textrectangle = MetafileExtensions.GetBounds(meta1mft);
            var textwidth = textrectangle.Width;
            var textheight = textrectangle.Height;
            // If the first metafile has zero width or height, the shape's Size is used instead, so
            // the later unions start from a real extent.
            if (textwidth == 0.0f || textheight == 0.0f)
            {
                textrectangle.Size = Size;
                textwidth = textrectangle.Width;
                textheight = textrectangle.Height;
            }

            var meta2mf = ExportEnhMetafile(shapeState, adornment, text, linkId, link, PaintState.UseIntrinsicColors | editor | previewingState | opaqueMask, e.DrawingTheme);
            var meta2mft = meta2mf.Metafile;


            var textbaserect = MetafileExtensions.GetBounds(meta2mft);


            // The bounds of the intrinsic-colour pass are merged into those of the first pass.
            textrectangle = RectangleF.Union(textrectangle, textbaserect);

            // The text-only pass runs only when text is requested and PlainText is non-empty;
            // otherwise the else branch publishes just the two base metafiles.
            if (e.IncludeText && !string.IsNullOrEmpty(PlainText))
            {
                var meta3state = PaintState.UseIntrinsicColors | PaintState.SkipEmbedded | previewingState;

                // For first-level entrance or exit animation, script management is switched off;
                // otherwise the pass is excluded from the exec count and skips padding.
                if (EntersByFirstLevel || ExitsByFirstLevel)
                {
                    meta3state |= PaintState.NoScriptManagementNecessary;
                }
                else
                {
                    meta3state |= PaintState.DoNotCountAgainstExecCount | PaintState.SkipImPadding;
                }

                var meta3e = new MetafileEventArgs(Slide, text, e.DrawingTheme);
                meta3e.Tag = link;
                meta3e.State = meta3state;

                // We make sure the offset is recorded for Metafile Origin.
                ApplyOriginOffset(meta3e);

                // Location can have a negative width or height, which the translation below takes
                // into account.
                var meta3rect = Location;

                using (var bm = new Bitmap(1, 1))
                {
                    using (var meta3img = Graphics.FromImage(bm))
                    {

                        using (var meta3pd = new PaintLayerEventArgs(service.ImageContext, meta3img, RectangleF.Empty, meta3rect, 0.0f, meta3state, DrawHandleState.Vertex, meta3e, new MetafileState(shapeState, adornment, link), null, e.DrawingTheme))
                        {

                            var meta3mf = new EnhMetafile();
                            var meta3mft = meta3mf.Metafile;

                            using (var meta3mfg = Graphics.FromImage(meta3mft))
                            {
                                // Recenter it with the recorded Origin offset
                                var meta3mfx = -meta3rect.Left;
                                var meta3mfy = -meta3rect.Top;
                                if (meta3rect.Width < 0)
                                    meta3mfx = meta3mfx + meta3rect.Width;
                                if (meta3rect.Height < 0)
                                    meta3mfy = meta3mfy + meta3rect.Height;
                                meta3mfg.TranslateTransform(meta3mfx, meta3mfy);

                                meta3pd.Graphics = meta3mfg;
                                (Layer as TextBoxBaseLayer).OnPaintText(meta3pd);
                            }

                            // The text metafile's bounds are added so the final rectangle covers
                            // the text even where it goes past the shape.
                            var meta3 = meta3mf.GetBounds();

                            textrectangle = RectangleF.Union(textrectangle, meta3);

                            MetaSource[] source;
                            EnhMetafile[] sh;

                            // With first-level animation, or when the shape has variable text,
                            // only the first two metafiles become sources. When there is no
                            // variable text, the third source is marked as vectored text and
                            // carries the plain text, direction, paint handler and paint
                            // arguments.
                            if (EntersByFirstLevel || ExitsByFirstLevel)
                            {
                                source = MetaSource.FromMetafiles(new[] { meta1mft, meta2mft }, Location);
                                sh = new[] { meta1mf, meta2mf };
                            }
                            else if (HasVariableText == false)
                            {
                                source = MetaSource.FromMetafiles(new[] { meta1mft, meta2mft, meta3mft }, Location);
                                source[2].Text = true;
                                source[2].TextDirection = TextDirection;
                                source[2].Vectored = true;
                                source[2].PlainText = PlainText;
                                source[2].Paint += TextBoxBase_Paint;
                                source[2].PaintLayerEventArgs = meta3pd;
                                sh = new[] { meta1mf, meta2mf, meta3mf };
                            }
                            else
                            {
                                source = MetaSource.FromMetafiles(new[] { meta1mft, meta2mft }, Location);
                                sh = new[] { meta1mf, meta2mf };
                            }


                            // The first source is always rasterised; whether the second is
                            // vectored depends on EmfVectored for the default state.
                            source[0].Vectored = false;
                            source[1].Vectored = EmfVectored(GetDefaultState());

                            // Add the metafile bounds
                            var rect = RectangleF.Union(textrectangle, new RectangleF(org.X, org.Y, Width, Height));

                            return new MetaInfo(source, sh, rect);

                        }
                    }
                }

            }
            else
            {
                // Without text, only the two base metafiles are published, with the same vector
                // settings as above.
                var source = MetaSource.FromMetafiles(new[] { meta1mft, meta2mft }, Location);
                source[0].Vectored = false;
                source[1].Vectored = EmfVectored(GetDefaultState());

                var sh = new[] { meta1mf, meta2mf};

                // Add the metafile bounds
                var rect = RectangleF.Union(textrectangle, new RectangleF(org.X, org.Y, Width, Height));

                return new MetaInfo(source, sh, rect);

            }

        }

        /// <summary>
        /// Whether to export text for search functionality.
        /// </summary>
        protected virtual bool ShouldExportText()
        {
            // Text is exported for search only when PlainText is non-empty; subclasses may
            // override this.
            return !string.IsNullOrEmpty(PlainText);
        }
    }
}
