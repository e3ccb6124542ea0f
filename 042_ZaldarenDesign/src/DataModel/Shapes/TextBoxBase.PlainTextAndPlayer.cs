/*
 * Manages the text of a text box shape and publishes it to the player. Setting text stores it,
 * registers undo for rich or document text and, on a default shape state, pushes the new
 * characters to the other states' copies. Plain text, text bounds and the variables referenced in
 * the text are derived on demand and cached in the model, in internalplaintext or in
 * textVariablesCache; non-default state shapes fall back to the owning or default shape when their
 * own value is empty. For publishing, each non-adornment state becomes player object data, and
 * each adornment combination becomes an extra named state. The updatingstatetext flag keeps state
 * propagation from re-entering itself.
 */
using Autofac;
using Zaldaren.Animations;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Collections;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Timeline;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Zaldaren.Design.DataModel.Shapes
{
    /// <summary>
    /// A base class for classes who require support for plain text.
    /// </summary>
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, Zaldaren.Design.Shapes.ITextBoxBase
        where TModel : Zaldaren.DataModel.Design.Shapes.TextBoxBaseShapeModel, new()
    {
        /// <summary>
        /// Sets the Text override value.
        /// </summary>
        /// <param name="value">A <see cref="System.String"/>.</param>
        protected override void SetTextCore(string value)
        {
            // Null is treated as empty text, so every string call below can assume a non-null
            // value.
            if (value == null)
                value = "";
            // Text counts as a document when it starts with an RTF header or the document-state
            // helper recognises it. Only document text gets an undo entry below.
            var isDocument = value.StartsWith(@"{\rtf") || Zaldaren.Text.DocumentStateHelper.IsDocument(value);

            // The raw input is kept so the change test below can also compare against the text as
            // it was before any %FS{ }% tags were removed.
            var originalValue = value;

            // Remove %FS{ }% tags if they were erroneously saved in this text box
            value = UnscaleNonDefaultFonts(value);

            // The update is skipped when the stored text equals either the cleaned value or the
            // raw input, so setting the same text again has no effect.
            var oldValue = base.Text;
            if (oldValue != value 
                && oldValue != originalValue) // Make sure we change the shape
            {

                if (isDocument)
                {
                    // Undo calls SetTextCore again with the previous text, so an undo takes the
                    // same path as an edit, including propagation to other states.
                    this.RegisterUndo((undoValue) => SetTextCore(undoValue),
                                            oldValue,
                                            Zaldaren.Design.Properties.Resources.TypingTransationName);
                }

                // Both values are read before the new text is stored. They identify the other
                // states whose text still matches this shape's old text.
                var oldPlainText = this.StatePlainText;
                var oldInternalText = Text;

                // The new text is stored before NotifyTextChanged runs, so listeners read the new
                // value.
                base.SetTextCore(value);
                NotifyTextChanged();

                // When the text changes, other shape states may need to be updated.
                if (!updatingstatetext)
                {
                    // While this flag is set, a nested SetTextCore on this instance skips the
                    // propagation block. Assigning Text on other state shapes below can lead back
                    // into this method.
                    updatingstatetext = true;

                    // The finally block clears the flag even if the temporary editor throws, so
                    // later edits still propagate.
                    try
                    {
                        // Propagation only runs when this shape sits on a shape state, that is
                        // when its slide is an IShapeState, and that state is the default one.
                        if (IsStateShape)
                        {
                            ISlideBase slide = Slide;
                            var shapeState = (object)slide as IShapeState;
                            if (shapeState != null )
                            {
                                if (shapeState.IsDefault)
                                {
                                    // Every other state of the same shape is visited; the default
                                    // state itself is excluded.
                                    var diffStates = shapeState.ShapeStates.Where(s => s != shapeState);
                                    foreach (var oldShapeState in diffStates)
                                    {
                                        var texboxOldState = oldShapeState.DefaultShape as ITextBoxBase;
                                        // A state is updated only if it holds a different text box
                                        // and its plain text still equals this shape's old plain
                                        // text. States whose wording was changed by hand are left
                                        // alone.
                                        if (texboxOldState != null
                                            && texboxOldState != this
                                            && texboxOldState.PlainText == oldPlainText)
                                        {
                                            // The other state has no text of its own, or its text
                                            // equals the old text, or its formatted text equals
                                            // the new text. In each case its own text is cleared
                                            // and its plain-text cache is reset.
                                            if (texboxOldState.InternalText == "" 
                                                || texboxOldState.GetTextCore(texboxOldState.InternalText) == oldInternalText
                                                || texboxOldState.GetTextCore(value) == texboxOldState.GetTextCore(texboxOldState.InternalText))
                                            {
                                                // When the text content is exactly the same just in a different state (same formatting)
                                                texboxOldState.InternalText = "";
                                                texboxOldState.ResetPlainText();
                                            }
                                            else if (texboxOldState.PlainText != this.StatePlainText)
                                            {
                                                // Otherwise the other state's formatting is loaded
                                                // into a temporary editor, all of its characters are
                                                // replaced with this shape's new plain text, and the
                                                // resulting document state is stored back.
                                                using (TextEditor editor = new TextEditor(this))
                                                {
                                                    editor.LoadRtfOrState(texboxOldState.Text);

                                                    // We need to keep the formatting from all the other states
                                                    //  when updating all shapes in all states with new texts since, the textbox 
                                                    // has a state specific text-colors, and state specific paragraphs
                                                    editor.Control.SelectAll();
                                                    editor.Control.Document.Selection.Text = StatePlainText;
                                                    texboxOldState.Text = editor.Control.Document.State;
                                                    texboxOldState.ResetPlainText();
                                                }
                                                
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        updatingstatetext = false;
                    }
                }

                // The shape is repainted only when the text actually changed.
                Invalidate();               
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The plain-text caches are cleared first, so any plain text read by the steps below
            // is computed from the new text.
            ResetPlainText();
            RightToLeft = CheckRightToLeft(Text);
            // In scale-to-fit mode the box is resized whenever the text changes. Other autofit
            // modes keep their size.
            if (DrawAutofit == Autofit.ScaleToFit)            
                ResizeToFitText();            
            
            // The shape and its paragraphs are both marked dirty before the base class raises the
            // event.
            MakeDirty(true);
            Paragraphs.MakeDirty();
            base.OnTextChanged(e);
        }

        bool CheckRightToLeft(string text)
        {
            // The right-to-left flag is set when any run of the text is right-to-left.
            return Zaldaren.Text.TextDocument.AnyRightToLeftText(text);
        }

        public static string GetPlainText(string rtf)
        {
            // Converts rich or document text to plain characters using the text editor.
            return TextEditor.GetPlainText(rtf);            
        }

        /// <summary>
        /// Returns the loaded formatting with its characters replaced by the new plain text, as
        /// document state taken from the temporary editor before it is disposed.
        /// </summary>
        public static string ReplacePlainText(string originalRtf, string newPlainText)
        {
            string result;
            // The result is read inside the using block because the temporary editor is disposed
            // when the block ends.
            using(var control = new TextEditor())
            {
                control.LoadRtfOrState(originalRtf);
                control.Control.SelectAll();
                control.Control.Document.Selection.Text = newPlainText;
                result = control.Control.Document.State;
            }

            return result;
        }

        public virtual string GetPlainTextCore()
        {
            // The plain text is built from Text and stored in the model when the model has no
            // plain-text element or its Text is null. Later calls return the stored value until
            // ResetPlainText clears it.
            if (Model.PlainText?.Text == null)
            {
                Model.PlainText = new TextBoxBasePlainTextModel() { Text = GetPlainText(Text) };
            }
            return (string)Model.PlainText;
        }

        /// <summary>
        /// The getter returns the editing-context plain text, which may come from the default
        /// shape. The setter writes to the model only when the value differs from that.
        /// </summary>
        public string PlainText
        {
            get
            {
                return EditingContextPlainText;
            }
            set
            {
                if (EditingContextPlainText != value)
                {
                    this.Model.GetElement<TextBoxBasePlainTextModel>().Text = value;
                }
            }
        }

        /// <summary>
        /// Follows the .NET ShouldSerialize convention: PlainText is serialized only while the
        /// model holds a plain-text element.
        /// </summary>
        bool ShouldSerializePlainText()
        {
            return Model.PlainText != null;
        }

        string EditingContextPlainText
        {
            get
            {
                // When a non-default state shape has no plain text of its own, the owning shape
                // answers instead. That is the shape itself if it has no states, otherwise the
                // shape on its default state. Empty is returned when neither is a text box.
                var t = EditingContextState.PlainText;
                if (string.IsNullOrEmpty(t) && IsStateShape && !IsDefaultShape)
                {
                    ISlideBase slide = Slide;
                    var state = (object)slide as IShapeState;
                    var shape = state.Shape as ITextBoxBase;
                    if (shape != null)
                    {
                        if (shape.States.Count == 0)
                            return shape.GetPlainTextCore(null);

                        shape = shape.States.Default.ShapeOnState as ITextBoxBase;
                        if (shape != null)
                            return shape.GetPlainTextCore(null);
                    }
                    return string.Empty;
                }
                return t;
            }
        }

        public override string InternalPlainText
        {
            get
            {
                // The value is cached in internalplaintext on first read. Empty InternalText
                // returns empty without caching, so later text is still picked up.
                if (internalplaintext == null)
                {
                    if (string.IsNullOrEmpty(InternalText))
                    {
                        return string.Empty;
                    }
                    // InternalText is first passed through GetTextCore, and that result is
                    // converted to plain characters.
                    internalplaintext = TextEditor.GetPlainText(GetTextCore(InternalText));
                }
                return internalplaintext;
            }
        }

        protected override string StatePlainText
        {
            get
            {
                // Fills the model's plain-text element the first time it is read, so that later
                // reads and serialization use the stored value.
                if (this.Model.PlainText?.Text == null)
                {
                    var plainText = GetPlainTextCore();
                    this.Model.GetElement<TextBoxBasePlainTextModel>().Text = plainText;
                }
                return (string)this.Model.PlainText;

            }
            set
            {
                // Writes straight into the model, without the equality check that the PlainText
                // setter makes.
                this.Model.GetElement<TextBoxBasePlainTextModel>().Text = value;
            }
        }

        public override void ResetText()
        {
            base.ResetText();
            // Plain text depends on the text, so it is reset together with the text.
            ResetPlainText();
        }

        public void ResetPlainText()
        {
            // Clearing both caches makes the next plain-text read rebuild from the current text.
            Model.PlainText = null;

            internalplaintext = null;
            // Reset state plain text
            foreach (var shapeState in States)
            {
                ITextBoxBase textBoxBase = shapeState.ShapeOnState as ITextBoxBase;
                // Each text box on one of this shape's states resets its own caches. This shape is
                // skipped so it is not reset a second time.
                if (textBoxBase != null && textBoxBase != this)
                {
                    textBoxBase.ResetPlainText();
                }
            }
        }

        /// <summary>
        /// Gets the variables used.
        /// </summary>
        /// <returns></returns>
        public override IList<VariableReferenceItem> GetVariablesUsed()
        {
            // The base list is copied, and text references are added only when the project
            // supports variable text.
            var items = new List<VariableReferenceItem>(base.GetVariablesUsed());
            if(Project.Supports(ProjectFeature.VariableText))
                items.AddRange(GetVariablesUsedInText());

            return items;
        }

        public IEnumerable<VariableReferenceItem> GetVariablesUsedInText()
        {
            // The variable list is computed once from the raw plain text and then served from
            // textVariablesCache.
            if (textVariablesCache != null)
                return textVariablesCache;

            textVariablesCache = GetVariablesUsedInText(GetRawPlainText());

            return textVariablesCache;
        }

        protected virtual List<VariableReferenceItem> GetVariablesUsedInText(string text)
        {
            var items = new List<VariableReferenceItem>();
            // Text without a '%' cannot contain a reference, so the regex is skipped.
            if (!string.IsNullOrEmpty(text) && text.Contains("%"))
            {
                var matches = Regex.Matches(text,
                    Variables.VarRefRegex,
                    RegexOptions.Multiline | RegexOptions.CultureInvariant);

                // Each match is looked up by its first captured group, and names with no matching
                // project variable are dropped. Matches are not de-duplicated, so a variable
                // referenced twice yields two items.
                items.AddRange(matches
                    .OfType<Match>()
                    .Select(m => Project.Variables.GetVariableByName(
                        m.Groups.Count > 0 ? m.Groups[1].Value : m.Groups[0].Value.Replace("%", string.Empty)))
                        .Where(var => var != null)
                        .Select(@var => new VariableReferenceItem(@var.Guid,
                            Guid, DisplayName, this)));
            }

            return items;
        }

        /// <summary>
        /// Paragraph building is delegated to the shape's layer, which is expected to be a
        /// TextBoxBaseLayer.
        /// </summary>
        public void BuildParagraphs()
        {
            (this.Layer as TextBoxBaseLayer).BuildParagraphs();
        }

        internal void BuildParagraphsIfNecessary()
        {
            (this.Layer as TextBoxBaseLayer).BuildParagraphsIfNecessary();
        }

        protected override void OnGuidChanged(GuidChangedEventArgs e)
        {
            base.OnGuidChanged(e);
            // Re-generate new paragraph guids too
            Paragraphs?.ForEach(p => p.Guid = Guid.NewGuid());
        }

        public override void ResetPlaceholderText()
        {
            // Reassigning the plain text as Text drops all formatting from the placeholder.
            Text = PlainText;
        }

        public override ITextFormatter GetTextFormatter(EditEventArgs e)
        {
            // The shape acts as its own text formatter for every edit.
            return this;
        }

        private RectangleF EditingContextTextBounds
        {
            get
            {
                // Uses the same fallback as the plain text. Empty bounds on a non-default state
                // shape are taken from the owning shape, or from the shape on its default state.
                var rect = this.EditingContextState.GetTextBounds(Model.TextBounds);
                if (rect.IsEmpty && IsStateShape && !IsDefaultShape)
                {
                    ISlideBase slide = Slide;
                    var state = (object)slide as IShapeState;
                    var shape = state.Shape as ITextBoxBase;
                    if (shape != null)
                    {
                        if (shape.States.Count == 0)
                            return shape.InternalTextBounds;

                        shape = shape.States.Default.ShapeOnState as ITextBoxBase;
                        if (shape != null)
                            return shape.InternalTextBounds;
                    }
                }
                return rect;
            }
        }

        public RectangleF InternalTextBounds
        {
            get
            {
                // Returns the model's bounds with no state fallback.
                return (RectangleF)Model.TextBounds;
            }
        }

        public virtual RectangleF TextBounds
        {
            get
            {
                return EditingContextTextBounds;
            }
            set
            {
                // The model is updated first, then the editing-context state receives the same
                // rectangle, so the getter returns the new value.
                Model.TextBounds.Value = value;
                EditingContextState.SetTextBounds((RectangleF)Model.TextBounds);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="TextBoxBase{TModel}" /> can be formatted with the shape style settings.
        /// </summary>
        /// <value><c>true</c> if this instance can apply style settings; otherwise, <c>false</c>.</value>
        public virtual bool CanFormatText => true;

        public override bool SupportsFontStyle(EditorFontStyle fstyle)
        {
            // Every font style is reported as supported.
            return true;
        }

        public override bool SupportsParagraphStyle(EditorParagraphStyle pstyle)
        {
            // Every paragraph style is reported as supported.
            return true;
        }


        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public override string Name
        {
            get
            {
                try
                {
                    // Non-empty plain text serves as the shape's name. An exception while reading
                    // it falls back to the base name.
                    if (!string.IsNullOrEmpty(PlainText))
                    {
                        return PlainText;
                    }
                }
                catch
                {
                    return base.Name;
                }
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        public override void PerformLayout(RectangleF layoutRectangle)
        {            
            // A scale-to-fit box only moves to the layout origin and keeps its own size. Other
            // boxes take the whole layout rectangle.
            if (DrawAutofit == Autofit.ScaleToFit)
            {
                var loc = Location;
                loc.Location = layoutRectangle.Location;
                Location = loc;
            }
            else
            {
                Location = layoutRectangle;
            }
        }

        public override Size DefaultSize
        {
            get
            {
                // The default size comes from the shared text box width and height defaults.
                return new Size(ShapeDefaults.TextBoxWidth, ShapeDefaults.TextBoxHeight);
            }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(TextBoxBaseLayer);
            }
        }

        protected override TimeLayerContextModel CreateTimeLayerContextModel()
        {
            return new TextBoxTimeLayerContextModel();
        }

        public override void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            // The whole shape is spell-checked as a single text block.
            blocks.Add(new TextBlock(this));
        }

        #region Player

        protected override Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide)
        {
            // The player object is a vector shape drawn with this shape's override of the slide's
            // drawing theme.
            return new Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape(
              OverrideDrawingTheme(
               slide.DrawingTheme));
        }

        public override string NameForAltText
        {
            get
            {
                // Non-empty plain text serves as alt text; otherwise the base name is used.
                if (!string.IsNullOrEmpty(PlainText))
                    return PlainText;
                return base.NameForAltText;
            }
        }

        protected override bool ShouldExport(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObject, IShapeStateInfo shapeState)
        {
            // A shape with any plain text is exported even when the base class would skip it.
            return base.ShouldExport(service, stageObject, shapeState) || !string.IsNullOrEmpty(PlainText);
        }

        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState AddAdornmentState(Zaldaren.Design.Publish.Player.ObjectDataEventArgs2 e, RectangleF textRect, string stateName, ShapeStateAdornment adornment)
        {

            string altText = GetAltText(e.Service, out bool overridesText);
            // The link id has the form "txt_" + state name + "_" + stage object id, which matches
            // the id used for non-adornment states.
            string texLinkId = "txt_" + stateName + "_" + e.StageObj.Id;

            var defaultData = new Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData();

            // The adornment flags are ORed into AccState as 16, 8 and 1. For example, Selected
            // with Disabled gives 17.
            if ((adornment & ShapeStateAdornment.Selected) > 0)
            {
                defaultData.AccState |= 16;
            }
            if ((adornment & ShapeStateAdornment.Down) > 0)
            {
                defaultData.AccState |= 8;
            }
            if ((adornment & ShapeStateAdornment.Disabled) > 0)
            {
                defaultData.AccState |= 1;
            }

            if (e.StageObj is Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape)
            {
                // For a vector stage object, the vector data is fetched by link id, and its alt
                // text is filled only when it has none.
                var vectorData = e.StageObj.GetVectorData(e.Service.Factory.CreateVectorData, texLinkId);
                if(string.IsNullOrEmpty(vectorData?.AltText))
                    vectorData.AltText = altText;
                defaultData.VectorData = vectorData;
            }
            else
            {
                // Otherwise text data is created with the text rectangle's size truncated to whole
                // pixels.
                var textData = e.Service.Factory.CreateTextData();
                textData.LinkId = texLinkId;
                textData.Width = (int)textRect.Width;
                textData.Height = (int)textRect.Height;
                textData.AltText = altText;

                if (RightToLeft)
                {
                    e.Service.SupportRightToLeft = true;
                }

                defaultData.TextData = textData;
                // The hotlink id depends on the sprite index. "{empty}" gives an empty id, another
                // index gives "@linkId:index", such as "@txt_Hover_5:2", and no index gives linkId
                // + "_hot".
                var hotlinkIndex = e.StageObj.GetHotSpriteIndex(texLinkId);
                if (!string.IsNullOrEmpty(hotlinkIndex))
                {
                    if (hotlinkIndex == "{empty}")
                    {
                        defaultData.HotlinkId = string.Empty;
                    }
                    else
                    {
                        defaultData.HotlinkId = string.Format("@{0}:{1}", texLinkId, hotlinkIndex);
                    }
                }
                else
                {

                    defaultData.HotlinkId = texLinkId + "_hot";
                }

                textData.ShadowIndex = e.StageObj.ShadowSpriteIndex;
            }

            if (e.Service.Html5)
            {
                // For HTML5 output, the stage object's HTML5 data for this link id is attached.
                defaultData.Html5Data = e.StageObj.GetHtml5Data(texLinkId);
                if (defaultData.ImageData != null && defaultData.Html5Data != null)
                {
                    defaultData.ImageData.Asset.MobileXOffset = defaultData.Html5Data.XPos;
                    defaultData.ImageData.Asset.MobileYOffset = defaultData.Html5Data.YPos;
                }
            }

            Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state = new Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState()
            {
                Name = stateName,
                Data = defaultData
            };

            // The state is added to the stage object and also returned, so the caller can attach
            // the state's shapes to it.
            e.StageObj.AddState(state);

            return state;
        }

        void AddAdornmentStates(Zaldaren.Design.Publish.Player.ObjectDataEventArgs2 e, RectangleF textRect, string initialState, List<ShapeStateAdornment> adornments)
        {
            if (adornments != null && adornments.Count > 0)
            {
                foreach (var adornment in adornments)
                {
                    // The state name is the initial state plus "_" and each set flag, in a fixed
                    // order. For example, "_default" with Hover and Selected gives
                    // "_default_Hover_Selected".
                    StringBuilder sb = new StringBuilder();
                    sb.Append(initialState);
                    if ((adornment & ShapeStateAdornment.Hover) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Hover");
                    }

                    if ((adornment & ShapeStateAdornment.Down) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Down");
                    }

                    if ((adornment & ShapeStateAdornment.Visited) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Visited");
                    }

                    if ((adornment & ShapeStateAdornment.Selected) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Selected");
                    }

                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Disabled");
                    }

                    if ((adornment & ShapeStateAdornment.DragOver) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Drag Over");
                    }

                    if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Drop Correct");
                    }

                    if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Drop Incorrect");
                    }

                    if ((adornment & ShapeStateAdornment.Review) > 0)
                    {
                        sb.Append("_");
                        sb.Append("Review");
                    }

                    var state = AddAdornmentState(e, textRect, sb.ToString(), adornment);

                    TextBoxBase<TModel> shape = this as TextBoxBase<TModel>;
                    // Each flag except Review also gets the shapes of its matching named state
                    // attached. Review only affects the name.
                    if ((adornment & ShapeStateAdornment.Hover) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Hover");
                    }

                    if ((adornment & ShapeStateAdornment.Selected) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Selected");
                    }

                    if ((adornment & ShapeStateAdornment.Visited) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Visited");
                    }

                    if ((adornment & ShapeStateAdornment.Down) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Down");
                    }

                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Disabled");
                    }

                    if ((adornment & ShapeStateAdornment.DragOver) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Drag Over");
                    }

                    if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Drop Correct");
                    }

                    if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                    {
                        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = state;
                        AddStateShapes(state2, shape, "Drop Incorrect");
                    }
                }
            }
        }

        void CreateObjectDataInstance(Zaldaren.Design.Publish.Player.ObjectDataEventArgs2 e, IShapeStateInfo state, ref Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData defaultData)
        {
            string stateName = state.Name;

            // "Normal" is mapped to "_default" in link ids and adornment names. The separate state
            // object added below still uses the original name.
            if (stateName == "Normal")
                stateName = "_default";

            var rect = Location;
            // The text rectangle is the shape's location deflated by the shape margins, then
            // shrunk by the text margins. With Left 5, Top 3, Width 10 and Height 6, a 200×100
            // rectangle at (0,0) becomes 190×94 at (5,3).
            var textRect = GetMargins(rect).Deflate(rect);
            IMargins textMargins = GetTextMargins();

            textRect.X += textMargins.Left;
            textRect.Y += textMargins.Top;
            textRect.Width -= textMargins.Width;
            textRect.Height -= textMargins.Height;

            var data = new Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData();

            var stageVectorShape = e.StageObj as Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape;

            // Only exported, non-adornment states get full text data. The others get an empty
            // filled vector path or empty text data.
            if (ShouldExport(e.Service, e.StageObj, state) && !state.IsAdornment)
            {
                var textData = e.Service.Factory.CreateTextData();

                // The device-font flag is worked out only when the text contains variable
                // references.
                if (HasVariableText)
                {
                    textData.UseDeviceFont = UseDeviceFont();
                }

                textData.LinkId = "txt_" + stateName + "_" + e.StageObj.Id;
                textData.Width = (int)textRect.Width;
                textData.Height = (int)textRect.Height;
                textData.AltText = GetAltText(e.Service, out bool overridesText);
                textData.AltTextOverridesText = overridesText;


                if (RightToLeft)
                {
                    e.Service.SupportRightToLeft = true;
                }

                
                data.TextData = textData;
                // A vector stage object carries its text as vector data, so the text data is
                // dropped from the object data.
                if (stageVectorShape != null)
                {
                    var vectorData = e.StageObj.GetVectorData(e.Service.Factory.CreateVectorData, textData.LinkId);
                    data.VectorData = vectorData;
                    data.TextData = null;
                }
                else
                {
                    var hotlinkIndex = e.StageObj.GetHotSpriteIndex(textData.LinkId);
                    if (!string.IsNullOrEmpty(hotlinkIndex))
                    {
                        if (hotlinkIndex == "{empty}")
                        {
                            data.HotlinkId = string.Empty;
                        }
                        else
                        {
                            data.HotlinkId = string.Format("@{0}:{1}", textData.LinkId, hotlinkIndex);
                        }
                    }
                    else
                    {

                        data.HotlinkId = textData.LinkId + "_hot";
                    }
                    textData.ShadowIndex = e.StageObj.ShadowSpriteIndex;

                    // Hyperlinks are attached only when the shape is also an ITextBox.
                    var txtShape = this as ITextBox;
                    if(txtShape != null)
                        txtShape.AddHyperlinks(e.StageObj, textData, txtShape.Hyperlinks);
                }

                if(e.Service.Html5)
                {
                    data.Html5Data = e.StageObj.GetHtml5Data(textData.LinkId);
                    // Without stage-provided HTML5 data, the data is built from the state shape's
                    // bounding rectangle, with sizes rounded up and positions truncated. For
                    // example, a width of 100.2 gives 101 and an X of 10.7 gives 10.
                    if(data.Html5Data == null)
                    {
                        var r = state.ShapeOnState != null ? state.ShapeOnState.BoundingRectangle : (RectangleF)Rectangle.Empty;
                        // The border width is the first non-null of the stroke width, the vector
                        // data's maximum line width and the appearance stroke width, falling back
                        // to 0.
                        var bWidth = (int)(StrokeWidth ?? data.VectorData?.MaxLineWidth ?? Appearance?.StrokeWidthInPixels ?? 0);

                        data.Html5Data = new Zaldaren.Bridgewater.Player.Objects.Data.bwHtml5Data()
                        {
                            Height = (int)Math.Ceiling(r.Height),
                            Width = (int)Math.Ceiling(r.Width),
                            XPos = (int)r.X,
                            YPos = (int)r.Y,
                            BorderWidth = bWidth // No tranform needed, just pass the max line width
                        };
                    } 
                    else if (data.ImageData != null)
                    {
                        // Keep in sync, restore original offsets if any.
                        data.ImageData.Asset.MobileXOffset = data.Html5Data.XPos;
                        data.ImageData.Asset.MobileYOffset = data.Html5Data.YPos;
                    }
                }
            }
            else if(stageVectorShape != null)
            {
                data.VectorData = e.Service.Factory.CreateVectorData();
                data.VectorData.EndFill();
            }
            else
            {
                data.TextData = e.Service.Factory.CreateTextData();
            }

            // The default state's data goes back to the caller through the ref parameter. Every
            // other state is added to the stage object as a named state.
            if (state.IsDefault)
            {
                defaultData = data;
            }
            else
            {
                Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState state2 = new Zaldaren.Bridgewater.Player.Objects.StageObjects.bwObjectState()
                {
                    Name = state.Name,
                    Data = data,
                    
                };
                e.StageObj.AddState(state2);
            }

            // Adornment states are added on each call, that is once for each non-adornment state.
            var adornmentList = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
            AddAdornmentStates(e, textRect, stateName, adornmentList);
        }

        protected override Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData CreateObjectDataInstance(Zaldaren.Design.Publish.Player.ObjectDataEventArgs2 e)
        {
            Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData defaultData = null;
            var states = States;
            var readOnlyStates = states.AsReadOnly();
            // Adornment states are skipped in the loop because AddAdornmentStates creates them
            // from their owning state.
            if (readOnlyStates.Count > 0)
            {
                foreach (var shapeState in readOnlyStates)
                {
                    if (shapeState.IsAdornment)
                        continue;

                    CreateObjectDataInstance(e, shapeState as IShapeStateInfo, ref defaultData);
                }

                AssignObjectStates(states, e);
            }
            else
            {
                // A shape without states is published as its own single state. defaultData stays
                // null if no visited state reports IsDefault.
                CreateObjectDataInstance(e, this, ref defaultData);
            }

            return defaultData;
        }

        protected Zaldaren.Drawing.Imaging.EnhMetafile ExportEnhMetafile(IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text, string linkId, ITextHyperlink link, PaintState state, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            // The metafile draws the given text with the slide as image context. The tag records
            // the state, adornment and hyperlink being rendered.
            var args = new Zaldaren.Drawing.Imaging.MetafileEventArgs((IImageContextProvider)Slide,
                                                                        text,
                                                                        drawingTheme);
            args.Tag = new MetafileState(shapeState, adornment, link, null);
            args.State = state;

            var margins = GetExportMargins(Location);
            // The drawing origin is shifted back by the export margins before any further origin
            // offset is applied.
            args.OffsetX = -margins.Left;
            args.OffsetY = -margins.Top;

            ApplyOriginOffset(args);

            return GetEnhMetafile(args);
        }

        #endregion

        #region Player
        /// <summary>
        /// Evaluated each time it is read, against the current project, the root slide and the
        /// current plain text.
        /// </summary>
        public bool HasVariableText => Zaldaren.Design.Shapes.VariableTextDectector.IsVariableTextPresent(ProjectProvider.Current, Slide.RootSlide, PlainText);

        public bool UseDeviceFont(string plainText)
        {
            // Returns true only when the project supports variable text and some reference in the
            // text names a variable that is not a media asset. Empty text returns false.
            if (Project.Supports(ProjectFeature.VariableText))
            {
                if (string.IsNullOrEmpty(plainText))
                {
                    return false;
                }

                var matches = Regex.Matches(plainText,
                    Variables.VarRefRegex,
                    RegexOptions.Multiline | RegexOptions.CultureInvariant);

                foreach (var match in matches.OfType<Match>())
                {
                    var name = match.Groups.Count > 0 ? match.Groups[1].Value : match.Groups[0].Value.Replace("%", "");
                    if (IsTextVariable(name))
                        return true;
                }
            }

            return false;
        }

        protected bool IsTextVariable(string variableName)
        {
            // An unknown variable name is not treated as a text variable.
            var variable = Project.Variables.GetVariableByName(variableName);
            return variable != null && variable.VariableDataType != Zaldaren.DataModel.Enums.VariableDataType.MediaAsset;
        }

        bool UseDeviceFont()
        {
            // Checks the shape's current plain text.
            return UseDeviceFont(PlainText);
        }
        #endregion
    }
}
