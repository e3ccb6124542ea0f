using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Document;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.SwfGen;
using Zaldaren.Windows.Forms;
using CharacterRange = Zaldaren.SwfGen.CharacterRange;

namespace Zaldaren.Design.DataModel.Shapes {
    /// <summary>
    /// A text box shape.
    /// </summary>
    [Serializable]
    public sealed class TextBox : TextBox<TextBoxShapeModel> {

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox"/> class.
        /// </summary>
        public TextBox()
            : base(new TextBoxShapeModel()) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox"/> class.
        /// </summary>
        /// <param name="model">The model for the given shape.</param>
        public TextBox(TextBoxShapeModel model)
            : base(model) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox"/> class.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        private TextBox(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        #endregion
    }

    /// <summary>
    /// A text box shape.
    /// </summary>
    [Serializable]
    public abstract class TextBox<TModel>
        : TextBoxBase<TModel>, ITextBox, IHyperlinkSource, IShape
        where TModel : TextBoxShapeModel, new() {

        #region Fields

        /// <summary>
        /// The cached copy of the hyperlinks
        /// </summary>
        private HyperlinkTable hyperlinks;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox{TModel}"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        protected TextBox(TModel model) : base(model) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBox{TModel}"/> class.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        protected TextBox(SerializationInfo info, StreamingContext context) : base(info, context) {
            
        }

        #endregion

        #region Methods

        public override void OnModelChanged() {
            base.OnModelChanged();
            // The cache exists only after first access. Without this call it would keep showing
            // the previous model.
            hyperlinks?.OnModelChanged();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the links for the given shape.
        /// </summary>
        public IHyperlinkList Hyperlinks => hyperlinks ?? (hyperlinks = new HyperlinkTable(this, this.Model.Hyperlinks));

        #endregion

        IHyperlinkList ITextBox.Hyperlinks => Hyperlinks;

        #region Methods

        /// <summary>
        /// Copies the state information from the source to this instance.
        /// </summary>
        /// <param name="source">
        /// The source to copy the properties from.
        /// </param>
        public override void CopyFrom(IShape source) {
            base.CopyFrom(source);

            var textSource = source as ITextBox;
            if (textSource != null) {
                if (textSource.Hyperlinks == null) {
                    Model.Hyperlinks.RemoveAllChildren();
                }
                else {
                    // Links are copied by writing the source table to XML and loading it back, so
                    // this shape gets its own model rather than sharing the source's.
                    Model.Hyperlinks.CopyFrom(new HyperlinksModel(textSource.Hyperlinks.CreateXElement(EmptyWriter.Empty, "HyperlinkTable")));
                }

                // The cached table is refreshed after the model changes so that it does not keep
                // showing the old links.
                hyperlinks?.OnModelChanged();
            }
        }

        /// <summary>
        /// Intializes the shape displayed on the page when the shape has just been added.
        /// </summary>
        protected override void InitializeShape() {
            base.InitializeShape();
            this.Model.Name = DefaultTypeName;
            this.Center();
            this.SelectOnly(ShapeSelectionReason.Added);
            this.SetDefaultShapeAppearance();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the default name for a given shape type.
        /// </summary>
        protected override string DefaultTypeName => Properties.Resources.TextBox;

        public override bool CanReference {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether a shape should be published if it is empty.
        /// </summary>
        public override bool DeleteIfEmpty {
            // The shape is dropped when empty only if it is hidden.
            get { return !Appearance.Visible; }
        }

        /// <summary>
        /// Placeholder type has changed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnPlaceholderTypeChanged(EventArgs e) {
            this.SetDefaultShapeAppearance();
        }

        /// <summary>
        /// Gets a list of keys that control the aspects of the shape that should have a default value set.
        /// </summary>
        /// <returns>
        /// A list of keys that control the aspects of the shape that should have a default value set.
        /// </returns>
        public override IList<object> GetDefaultShapeAppearanceKeys() {
            // Shapes that are not placeholders take the "TextBox" defaults. Placeholders return
            // null here.
            if(this.Placeholder == null) {
                return new object[] { "TextBox" };
            }

            return null;
        }

        /// <summary>
        /// on text changed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            // Link positions depend on the text, so every text edit marks them for recalculation.
            Hyperlinks.MakeDirty();
        }

        /// <summary>
        /// The on size changed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnSizeChanged(EventArgs e) {

            // Ensure the hyperlinks are changed appropriately
            if (Hyperlinks != null) Hyperlinks.MakeDirty();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Gets a value indicating whether the entrance animation can be applied by first level paragraphs.
        /// </summary>
        public override bool SupportsEntranceAnimationByFirstLevel {
            // Title placeholders never animate by first-level paragraph.
            get { return PlaceholderType != PlaceholderType.Title && SupportsFirstLevelAnimation; }
        }

        public override bool SupportsExitAnimationByFirstLevel {
            get { return PlaceholderType != PlaceholderType.Title && SupportsFirstLevelAnimation; }
        }

        /// <summary>
        /// Gets the time layer icon type.
        /// </summary>
        protected override StockImages TimeLayerIconType {
            get {
                if(PlaceholderType == PlaceholderType.Title) {
                    return StockImages.TextBoxTitle;
                }

                return StockImages.TextBox;
            }
        }

        /// <summary>
        /// Gets the type of layer for this shape.
        /// </summary>
        protected override Type LayerType {
            get {
                return typeof(TextBoxLayer);
            }
        }

        /// <summary>
        /// Vertical alignment has changed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnVerticalAlignChange(EventArgs e) {
            base.OnVerticalAlignChange(e);

            // Alignment moves the text lines, so link rectangles must be recomputed.
            if (Hyperlinks != null)
                Hyperlinks.MakeDirty();
        }

        /// <summary>
        /// Text direction has changed
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnTextDirectionChange(EventArgs e) {
            base.OnTextDirectionChange(e);
            // Text direction changes where characters sit, so link rectangles must be recomputed.
            if (Hyperlinks != null)
                Hyperlinks.MakeDirty();
        }

        #region Methods

        /// <summary>
        /// Export this shape to the Zaldaren player.
        /// </summary>
        /// <param name="slide">The object to add the text to.</param>
        /// <param name="service">The player service.</param>
        /// <param name="fileName">Embedding file name.</param>
        /// <param name="stageObj">The StageObject being used to build the animation.</param>
        /// <param name="context">Additional context to help with exporting.</param>
        protected internal override RectangleF Export(bwSlideBase slide, IPlayerService service, string fileName, bwStageObject stageObj, object context) {
            var paragraphBounds = RectangleF.Empty;
            var states = this.States.AsReadOnly();
            if(states.Count > 0) {
                var adornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
                // Adornment states are skipped and get no text export.
                foreach(var state in states) {
                    if(state.IsAdornment) {
                        continue;
                    }

                    var type = state.Name;
                    // The "Normal" state is published as "_default". That keeps its path the same
                    // as the one used when the shape has no states.
                    if(type == "Normal") {
                        type = "_default";
                    }

                    // States with no text box of their own are drawn with this shape.
                    var shapeOnState = state.ShapeOnState as ITextBox;
                    if(shapeOnState == null) {
                        shapeOnState = this;
                    }

                    var path = "txt_" + type + "_" + this.UniqueKey;
                    var displayText = string.Empty;
                    var internalText = string.Empty; 

                    if(state.ShapeOnState != null) {
                        displayText = state.ShapeOnState.Text;
                        internalText = state.ShapeOnState.InternalText;
                        // A non-default state with no text of its own inherits the internal text
                        // of the default state.
                        if(!state.IsDefault && string.IsNullOrEmpty(internalText)) {
                            var defaultShape = state.ShapeOnSlide.States.Default.DefaultShape;
                            if (defaultShape != null) internalText = defaultShape.InternalText;
                        }
                    }

                    // Hyperlink text is exported only when not scrubbing. Each link gets its own
                    // metafile, keyed by the link id.
                    if(!service.Scrubbing) {
                        Hyperlinks.Validate();
                        foreach(var link in Hyperlinks) {
                            // Link metafiles use this shape's DisplayText, not the state's
                            // displayText.
                            shapeOnState.ExportMetafile(slide,
                                                             service,
                                                             state,
                                                             ShapeStateAdornment.None,
                                                             DisplayText,
                                                             link.Id.ToString(),
                                                             link,
                                                             stageObj,
                                                             PaintState.Export,
                                                             null,
                                                             context);
                        }
                    }

                    var stateParaBounds = shapeOnState.ExportMetafile(slide,
                                                     service,
                                                     state,
                                                     ShapeStateAdornment.None,
                                                     displayText,
                                                     path,
                                                     null,
                                                     stageObj,
                                                     PaintState.Export,
                                                     null,
                                                     context);

                    // Only the default state's paragraph bounds are returned. If no state is
                    // default, the bounds stay empty.
                    if(state.IsDefault) {
                        paragraphBounds = stateParaBounds;
                    }

                    this.ExportObjectStates(slide, service, stageObj, state, adornments, type, internalText, context);
                }
            } else {

                var path = "txt__default_" + this.UniqueKey;
                var text = GetDisplayText(this, stageObj.DrawingTheme, null);

                if(!service.Scrubbing) {
                    Hyperlinks.Validate();
                    foreach (var link in Hyperlinks) {
                        // With no states, links are not drawn separately. When the text holds
                        // variables, only their triggers are given the link ids.
                        if (HasVariableText) {
                            var hyperlinkTrigger = Triggers.FindTriggerByGuid(link.TriggerGuid) as IHyperLinkTrigger;
                            if (hyperlinkTrigger != null) hyperlinkTrigger.LinkId = link.Id.ToString();
                        }
                    }
                }

                paragraphBounds = this.ExportMetafile(slide,
                                                      service,
                                                      this,
                                                      ShapeStateAdornment.None,
                                                      text,
                                                      path,
                                                      null,
                                                      stageObj,
                                                      PaintState.Export,
                                                      null,
                                                      context);

                // Object states for the stateless case are exported only when review is supported.
                if (SupportsReview) {
                    var adornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
                    this.ExportObjectStates(slide, service, stageObj, this, adornments, 
                        "_default", 
                        text, 
                        context);
                }
            }
            return paragraphBounds;
        }

        

        /// <summary>
        /// Finds if the variable information by name.
        /// </summary>
        /// <param name="variables">The list of variables.</param>
        /// <param name="name">The variable name.</param>
        /// <returns></returns>
        public static VariableInfo FindVariableByName(List<VariableInfo> variables, string name) {
            // Names are compared ordinal and case-insensitive, and the first match wins. A null
            // list throws.
            foreach(var variableInfo in variables) {
                if(string.Compare(variableInfo.Name, name, StringComparison.OrdinalIgnoreCase) == 0) {
                    return variableInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Wraps the variables with special variable start and end characters.
        /// </summary>
        /// <param name="variables">The variables available to the system at the current point.</param>
        /// <param name="rtf">The rtf data.</param>
        /// <param name="service">The player service.</param>
        /// <param name="stageObj">The stage object.</param>
        /// <param name="mypath">The mypath to the shape.</param>
        public static bool WrapVariableText(List<VariableInfo> variables,
            ref string rtf,
            IPlayerService service,
            bwStageObject stageObj,
            string mypath) {
            
            var variablesWrapped = false;
            // Text that is empty or has no '%' skips loading the editor, because a variable
            // reference cannot occur in it.
            if(!string.IsNullOrEmpty(rtf)) {
                if(rtf.Contains("%")) {
                    using(var document = new TextEditor()) {
                        document.LoadRtfOrState(rtf, null, null);
                        var matches = Regex.Matches(document.Control.Document.Text, Variables.VarRefRegex,
                            RegexOptions.Multiline|RegexOptions.CultureInvariant);

                        // Matches are walked from last to first so that replacing one reference
                        // changes only the text after it, leaving the offsets of matches not yet
                        // handled unchanged.
                        for(var i = matches.Count - 1; i >= 0; i--) {
                            var m = matches[i];
                            // Group 1 holds the bare name. Only when the pattern has no groups is
                            // the whole match used, with its '%' characters removed.
                            var variableName = m.Groups.Count > 0 ? m.Groups[1].Value : m.Groups[0].Value.Replace("%", "");
                            var variable = FindVariableByName(variables, variableName);
                            if(variable != null) {
                                variablesWrapped = true;
                                // The index points at the character before group 1, which is taken
                                // as the opening delimiter. When group 1 starts at zero or did not
                                // match, the index falls back to zero.
                                var index = m.Groups[1].Index > 0 ? m.Groups[1].Index - 1 : 0;
                                var length = m.Groups[1].Length;
                                if(index == -1) {
                                    index = 1;
                                }

                                // The opening delimiter is removed first. The closing one, which
                                // sat at index + length + 1, then moves to index + length. The
                                // second selection relies on that shift.
                                document.Control.Select(index, 1);
                                document.Control.Document.Selection.Text = string.Empty;
                                document.Control.Select(index + length, 1);
                                document.Control.Document.Selection.Text = string.Empty;

                                document.Control.Select(index, length);
                                // The font is read over the whole name range first. If that
                                // returns no single font, the first character's font is used
                                // instead. The font is disposed when the block ends, and it may
                                // still be null.
                                using(var font = document.Control.Document.GetRange(index, index + length).Font.GetGdiFont() ??
                                                 document.Control.Document.GetRange(index, index + 1).Font.GetGdiFont()) {
                                    string varText;
                                    if(variable.Type == VariableType.Variable) {
                                        // If the path refers to our attemptcount variable, then point 
                                        // it to our object with attempt count defined on it
                                        if(!string.IsNullOrEmpty(variable.Path) &&
                                           variable.Path.Contains(Variables.AttemptCountVarNameRef) && service.Content != null) {
                                            // Attempt-count references are rooted at this shape's
                                            // path, and only when the service has content. Any
                                            // other plain variable is rooted at the player object.
                                            varText = string.Format("&{0}.{1};", mypath, variable.Path);
                                        }
                                        else {
                                            varText = string.Format("&_player.{0};", variable.Name);
                                        }
                                    }
                                    else if(variable.Type == VariableType.Application) {
                                        varText = "&" + variable.Path + ";";
                                    }
                                    else {
                                        varText = string.Format("&{0};", TriggerPublish.FindVariablePath(variable.Name,
                                            service, stageObj));
                                    }

                                    document.Control.Document.Selection.Text = varText;
                                    // The inserted reference is selected again so that the
                                    // variable name is attached and the characters it needs for
                                    // embedding are read from the new text, not the old name.
                                    document.Control.Select(index, varText.Length);
                                    if(Zaldaren.Text.Forms.Instances.TextRenderingEngine.EngineType == RenderingEngineType.Som) {
                                        document.Control.Document.Selection.VariableName = variable.Name;
                                    }
                                    
                                    var requiredRanges = new List<CharacterRange>(FontGenerator.GetCharacterRanges(document.Control.Document.Selection.Text));
                                    // Whitespace is always added to the embedded ranges, even if
                                    // the reference text has no whitespace of its own.
                                    if (!requiredRanges.Contains(CharacterRange.WhiteSpace)) requiredRanges.Add(CharacterRange.WhiteSpace);
                                    var ranges = new CharacterRange[requiredRanges.Count];
                                    requiredRanges.CopyTo(ranges);

                                    if(font != null) {
                                        service.AddTextToEmbed(font.Name, font.Style, PlayerTextType.Tlf, ranges);
                                    }
                                }
                                // The rtf is rewritten after every wrapped match. If no listed
                                // variable matches, the caller's rtf is left unchanged and the
                                // method returns false.
                                rtf = document.Control.Document.State;
                            }
                        }
                    }
                }
            }

            return variablesWrapped;
        }

        public void AddHyperlinks(bwStageObject stageObj, bwTextData textData, IHyperlinkList hyperlinkTable,
                                  RectangleF paragraphBounds = default(RectangleF)) {

            bwLinkState GetLinkState(ITextStyleHyperlinkState hyperlinkStyle, 
                TextStyleHyperlinkDecoration hoverDecoration, ThemeColor hoverDecorationColor, 
                ThemeColor normalForeColor, bool normalUnderlined) {
                int? rgbHoverColor = null;
                // A hover colour is set only when the resolved decoration is underline. Otherwise
                // the hover colour stays null.
                if (hyperlinkStyle.GetDecorationOrDefault(hoverDecoration, normalUnderlined) ==
                    TextStyleHyperlinkDecoration.Underline) 
                    rgbHoverColor = hyperlinkStyle.GetDecorationColorOrDefault(hoverDecorationColor, this.DrawingTheme)
                                    .ToColor(this.DrawingTheme).ToRgb();

                var rgbColor = hyperlinkStyle.GetForeColorOrDefault(normalForeColor, this.DrawingTheme)
                    .ToColor(this.DrawingTheme).ToRgb();

                return new bwLinkState(rgbHoverColor, rgbColor, hyperlinkStyle.GetPublishDecoration(hoverDecoration, normalUnderlined));
            }

            // The table is marked dirty and validated before the loop, so the link bounds and
            // ranges reflect the current layout rather than a cached one.
            hyperlinkTable.MakeDirty();
            hyperlinkTable.Validate();

            var shape = stageObj as bwVectorShape;

            foreach(var link in hyperlinkTable) {
                if (!link.Enabled)
                    continue;
                // When bounds are given, a link is exported only if every one of its rectangles
                // lies fully inside them. A default (empty) bounds value turns this filter off.
                if (!paragraphBounds.IsEmpty && !link.GetBounds().All(paragraphBounds.Contains))
                    continue;

                var linkid = link.Id.ToString();

                // Any text already exported under this link id is removed from the vector shape
                // before the link is added again.
                if (shape != null)
                    shape.RemoveText(linkid);

                // In this instance, because of the way text is exported, links are in fact exported many 
                // times over per shape (for each state), but the hyperlink data is only exported once per 
                // bwTextData instance, which means every animation will have a different instance of bwLink.
                // So if the link exists, it is not necessary to have it added to the animation in this
                // circumstance because of the way the engine works (it only creates one link hit rectangle
                // and only creates one set of mouse click events for each link)
                if (textData.Links == null || !textData.Links.Exists(link2 => link2.Id == linkid)) {
                    var l = new bwLink(linkid) {
                        Start = link.Start,
                        Length = link.Length,
                    };

                    // Determine appropriate link styling
                    var hyperlinkStyles = Slide.TextStyles.HyperlinkStyles;
                    if (hyperlinkStyles != null) {
                        TextColor normalForeColor, hoverDecorationColor;
                        bool normalUnderlined;

                        // Check slide style first
                        if (Slide.TextStyles.HyperlinkStyle != null) {
                            // A missing slide foreground colour falls back to theme DarkColor2 at
                            // 100000, and a missing underline flag falls back to not underlined.
                            normalForeColor = Slide.TextStyles.HyperlinkStyle?.BlockStyle.BaseSpanStyle.ForegroundColor 
                                ?? ThemeColor.FromTheme(ThemeColorType.DarkColor2, 100000);
                            hoverDecorationColor = Slide.TextStyles.HyperlinkStyle?.HyperlinkStyles.Hover.DecorationColor ?? ThemeColor.Empty;
                            normalUnderlined = Slide.TextStyles.HyperlinkStyle?.BlockStyle.BaseSpanStyle.FontIsUnderline ?? false;
                        }
                        else {
                            normalForeColor = ThemeColor.FromTheme(ThemeColorType.DarkColor2, 100000);
                            hoverDecorationColor = ThemeColor.Empty;
                            normalUnderlined = false;
                        }

                        // The hover decoration from the style set is passed to all three states,
                        // so active and visited links share hover's decoration setting.
                        l.ActiveState = GetLinkState(hyperlinkStyles.Active as ITextStyleHyperlinkState, 
                            hyperlinkStyles.Hover.Decoration, (ThemeColor)hoverDecorationColor, (ThemeColor)normalForeColor, normalUnderlined);
                        l.HoverState = GetLinkState(hyperlinkStyles.Hover as ITextStyleHyperlinkState,
                            hyperlinkStyles.Hover.Decoration, (ThemeColor)hoverDecorationColor, (ThemeColor)normalForeColor, normalUnderlined);
                        l.VisitedState = GetLinkState(hyperlinkStyles.Visited as ITextStyleHyperlinkState, 
                            hyperlinkStyles.Hover.Decoration, (ThemeColor)hoverDecorationColor, (ThemeColor)normalForeColor, normalUnderlined);
                    }
                    else {
                        // If no styling information found use defaults (this should never happen though has
                        // nevetheless been observed with presentations exported to a 1.4 version through
                        // presentation import machinery, which normally would set the styling at import)
                        l.Fill = new bwFill(TextStyleHyperlinkStyle.GetHyperlinkHoverColor(stageObj.DrawingTheme), 90);
                    }

                    // And the text state rectangles
                    foreach (var rect in link.GetBounds()) {
                        var br = Rectangle.Round(rect);
                        // Each hot area is rounded to whole pixels and then grown by one pixel on
                        // every side. For example, 10.4,20.6 with size 30x12 becomes 9,20 with
                        // size 32x14.
                        br.Inflate(1, 1);
                        var hotArea = new bwRectData(br, "", "");
                        l.HotAreas.Add(hotArea);
                    }

                    textData.AddLink(l);
                }

                // Ensure the triggers have the link id
                var hyperlinkTrigger = Triggers.FindTriggerByGuid(link.TriggerGuid) as IHyperLinkTrigger;
                if (hyperlinkTrigger != null) 
                    hyperlinkTrigger.LinkId = linkid;
            }
        }

        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e) {
            var result = base.CreateObjectDataInstance(e);
            if (result == null)
                return null;

            return result;
        }

        #endregion

        /// <summary>
        /// Gets hyperlink data based on the specified link id.
        /// </summary>
        /// <param name="linkId">The link id.</param>
        /// <returns></returns>
        public IHyperlinkData GetHyperlinkDataForLinkId(Guid linkId) {
            // An unknown link id returns null. A known id whose trigger is not IHyperlinkData
            // makes the cast throw.
            if(Hyperlinks.ContainsKey(linkId)) {
                return (IHyperlinkData)Triggers.GetTrigger(Hyperlinks[linkId].TriggerGuid);
            }

            return null;
        }

        /// <summary>
        /// Legacy setting of object data
        /// </summary>
        /// <param name="entry">The entry to read values from.</param>
        /// <param name="c">The format converter.</param>
        /// <param name="context">The context.</param>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context) {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            // Old saved data kept the links under "hyperlinks". They are converted to the model
            // form, and the cache is cleared so it is rebuilt from the new model.
            var value = entry.GetValue(SerializationConstants.Hyperlinks);
            if(value != null) {
                var hyperlinkModel = value as IHyperlinkList;
                if(hyperlinkModel != null) {
                    this.Model.Hyperlinks = new HyperlinksModel(hyperlinkModel.CreateXElement(null, "abc"));
                }

                hyperlinks = null;
                return true;
            }
            return false;
        }

        private static class SerializationConstants {
            public const string Hyperlinks = "hyperlinks";
        }

        #region IHyperlinkSource Members

        /// <summary>
        /// Link bounds start at the text margins but use the full shape width and height.
        /// </summary>
        RectangleF IHyperlinkSource.Bounds => new RectangleF((float)TextMarginLeft, (float)TextMarginTop, Width, Height);

        string IHyperlinkSource.Text => DisplayText;

        IImageContext IHyperlinkSource.ImageContext => Layer.Layers.StageContext;

        void IHyperlinkSource.PaintText(PaintLayerEventArgs e) {
            // Painting is done only when the layer is a TextBoxLayer. Otherwise nothing is drawn.
            var layer = Layer as TextBoxLayer;
            if (layer != null)
                layer.OnPaintText(e);
        }

        #endregion

        #region IShape Members

        void IShape.AddHistory(string actionName) => base.AddHistory(actionName);

        #endregion

        protected override void OnRestored(ShapeRestoredEventArgs e) {
            base.OnRestored(e);
            var restoreState = e.RestoreState as TextRestoreState;
            if (restoreState != null) {

                // Update hyperlinks after a restore so that they are 
                // correct in case it was the text direction that also had
                // changed between the restore state and the current state
                if (restoreState.Text != InternalText || restoreState.TextDirection != TextDirection || restoreState.VerticalAlign != VerticalAlign) {
                    // Any failure while rebuilding is ignored, so the restore still finishes and
                    // the text change is still announced.
                    try { HyperlinkTable.UpdateHyperlinks(this, false); }
                    catch (Exception) { }
                    NotifyTextChanged();
                }
            }
        }
    }
}
