/*
 * Exports a text box's per-state and per-adornment text to the player as metafiles, and maps
 * legacy serialized fields onto the text box model. Export walks the shape's states, writes one
 * metafile per non-adornment state and hands each state to ExportObjectStates for its hover,
 * selected, drop and other adornment variants. Deserialization resets readOldMargins and reads old
 * keys into Model; OnDeserializationComplete then checks that flag to decide whether to convert
 * the stored text. The rest covers copy models, undo restore points, paragraph timeline layers and
 * explicit interface forwarding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.SwfGen;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Drawing;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, Zaldaren.Design.Shapes.ITextBoxBase, Zaldaren.Design.Shapes.ITextFormatter, Zaldaren.Design.FindReplace.IFindReplaceTextProvider, Zaldaren.Globalization.ITranslationUnit, Zaldaren.Windows.Forms.IImportComplete, Zaldaren.Design.Shapes.ITextBoxBasePrivateData, IFocus, ITextFontMapper, IAccessibleShape, Zaldaren.Model.ISupportsSearching where TModel : TextBoxBaseShapeModel, new()
    {
        /// <summary>
        /// For each adornment value, starts from defaultText and tests the flags in a fixed order.
        /// Each matching flag looks up its named state and lets GetTextFromAdornment update text
        /// and targetTextBase by ref. A later flag replaces textBoxBase, so for Selected|Hover the
        /// Hover state's shape is exported, with text shaped by both lookups.
        /// </summary>
        protected virtual void ExportObjectStates(bwSlideBase slide, IPlayerService service, bwStageObject stageObj, IShapeStateInfo state, List<ShapeStateAdornment> adornments, string initialState, string defaultText, object context)
        {
            // A null or empty adornment list exports nothing beyond what Export already wrote.
            if (adornments != null && adornments.Count > 0)
            {
                ILanguage language = service.PublishSettings.Language;
                foreach (ShapeStateAdornment adornment in adornments)
                {
                    string text = defaultText;
                    // With states, the default state's default shape serves as the reference;
                    // without them, the state itself is cast to IShape.
                    IShape defaultState = ((IShapeItem)state.ShapeOnSlide).HasStates ? state.ShapeOnSlide.States.Default.DefaultShape : (IShape)state;
                    ITextBoxBase targetTextBase = this;
                    // If no flag matches, this stays the state's own shape and the adornment is
                    // still exported with the default text.
                    ITextBoxBase textBoxBase = state.ShapeOnState as ITextBoxBase;
                    if ((adornment & ShapeStateAdornment.Visited) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Visited").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.Selected) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Selected").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.Hover) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Hover").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.Down) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Down").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.IncorrectDrop) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Drop Incorrect").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.CorrectDrop) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Drop Correct").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.MouseOver) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Drag Over").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    if ((adornment & ShapeStateAdornment.Disabled) > ShapeStateAdornment.None)
                    {
                        textBoxBase = States.GetState("Disabled").ShapeOnState as ITextBoxBase;
                        GetTextFromAdornment(textBoxBase, defaultState, ref targetTextBase, ref text, language);
                    }
                    // When neither the state nor any matched adornment state holds a text box, the
                    // cast yields null and this adornment is skipped.
                    if (textBoxBase != null)
                    {
                        // An empty result from the adornment lookups falls back to the base
                        // state's display text.
                        if (string.IsNullOrEmpty(text))
                        {
                            text = defaultText;
                        }
                        IShapeStateInfo info = state;
                        // A state with no shape of its own borrows the text box's slide as state
                        // info, when that slide implements IShapeStateInfo.
                        if (state.ShapeOnState == null)
                        {
                            if (((IShape)textBoxBase).Slide is IShapeStateInfo info2)
                            {
                                info = info2;
                            }
                        }
                        // The key joins the builder's adornment name with UniqueKey, so each state
                        // and adornment pair gets its own metafile name.
                        string str = ShapeStateAdornmentNameBuilder.BuildStateAdornmentString("txt_" + initialState, adornment);
                        string uniqueKey = str + "_" + UniqueKey;
                        if (!((IPlayerServiceState)service).Scrubbing) //only render hyperlinks if not scrubbing
                        {
                            ITextBox itb = textBoxBase as ITextBox;
                            if (itb != null)
                            {
                                // Hyperlinks are validated before being enumerated and exported.
                                itb.Hyperlinks.Validate();
                                // When AI course translation is available, the text for the
                                // publish language is used; otherwise the plain display text is
                                // used.
                                var text2 = Features.AiCourseTranslation.IsAvailable(false) ? itb.GetDisplayTextForLanguage(service.PublishSettings.Language) : itb.DisplayText;

                                foreach (ITextHyperlink hyperlink in itb.Hyperlinks)
                                {
                                    // Each hyperlink gets its own metafile keyed by its Id,
                                    // exported with no adornment and the base state rather than
                                    // the resolved info.
                                    itb.ExportMetafile(slide, service, state, ShapeStateAdornment.None, text2, hyperlink.Id.ToString(), hyperlink, stageObj, (PaintState)0xf0000, null, context);
                                }
                            }
                        }
                        // Formatting uses the target text box set by GetTextFromAdornment when
                        // there is one, else the resolved state text box, with the stage object's
                        // theme.
                        text = (targetTextBase ?? textBoxBase).FormatText(text, stageObj.DrawingTheme);
                        textBoxBase.ExportMetafile(slide, service, info, adornment, text, uniqueKey, null, stageObj, (PaintState)0xf0000, targetTextBase, context);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the bounds of the default state's metafile, or of the single metafile when there
        /// are no states. If states exist but none is default, RectangleF.Empty is returned.
        /// </summary>
        protected internal override System.Drawing.RectangleF Export(bwSlideBase slide, IPlayerService service, string fileName, bwStageObject stageObj, object context)
        {
            var baseRect = System.Drawing.RectangleF.Empty;
            // The loop runs over a read-only snapshot of the states.
            IReadOnlyList<IShapeState> states = this.States.AsReadOnly();
            if (states.Count > 0)
            {
                // Adornments are computed once and reused for every base state below.
                var adornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
                foreach (IShapeState state in states)
                {
                    //don't export adornments, they are childed to normal states
                    if (state.IsAdornment) { continue; }


                    //Export text
                    string initialState = state.Name;
                    // Normal is renamed so its key matches the stateless case, giving
                    // "txt__default_" followed by UniqueKey.
                    if (initialState == "Normal")
                    {
                        initialState = "_default";
                    }

                    string displayText = GetDisplayText(state as IShapeStateInfo, stageObj.DrawingTheme, null);

                    // Uses the state's own text box shape when it has one, otherwise this shape.
                    var stateTextBase = (state as IShapeStateInfo).ShapeOnState as ITextBoxBase ?? this;
                    var bounds = stateTextBase.ExportMetafile(slide, service, state as IShapeStateInfo, ShapeStateAdornment.None, displayText, "txt_" + initialState + "_" + this.UniqueKey, null, stageObj, (PaintState)0xf0000, null, context);
                    // Only the default state's bounds become the return value.
                    if (state.IsDefault)
                        baseRect = bounds;

                    // Adornments follow their base state and reuse its name and display text as
                    // the fallback.
                    ExportObjectStates(slide, service, stageObj, state as IShapeStateInfo, adornments, initialState, displayText, context);
                }
            }
            else //no states
            {
                // With no states, the shape exports itself once under the default key.
                string initialState = "_default";
                string displayText = GetDisplayText(this, stageObj.DrawingTheme, null);
                baseRect = this.ExportMetafile(slide, service, this, ShapeStateAdornment.None, displayText, "txt_" + initialState + "_" + UniqueKey, null, stageObj, (PaintState)0xf0000, null, context);
            }

            return baseRect;
        }

        /// <summary>
        /// Created lazily over Model.Paragraphs and cached until legacy deserialization disposes
        /// and clears it.
        /// </summary>
        public IParagraphs Paragraphs
        {
            get
            {
                return paragraphs ?? (paragraphs = new ParagraphCollection(this, Model.Paragraphs));
            }
        }

        /// <summary>
        /// After base initialization, sets the default type name, turns wrapping on and clears the
        /// text.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            base.Model.Name = DefaultTypeName;
            base.Model.WrapText = BoolState.True;
            base.Model.Text = string.Empty;
        }

        /// <summary>
        /// Shapes whose root slide is a layout follow the master slide's setting; all others,
        /// including shapes with no slide, follow the project's.
        /// </summary>
        protected bool UseNewAutofitDefaults
        {
            get
            {
                if (this.Slide?.RootSlide is IBaseLayout layout)
                    return layout.MasterSlide.UseNewAutofitDefaults;
                else
                    return this.Project.UseNewAutofitDefaults;
            }
        }

        public override string PluralTriggerDescription => Resources.TheTextBoxes;
        protected override string DefaultTypeName => Resources.TextBox;
        public override IEnumerable<string> AiSubInputText
        {
            get
            {
                // AI input is a single item: the plain text.
                yield return PlainText;
            }
        }

        /// <summary>
        /// Two legacy extended attributes are stripped on construction.
        /// </summary>
        protected TextBoxBase(TModel model)
            : base(model)
        {
            model.RemoveExtendedAttribute("scrollbar");
            model.RemoveExtendedAttribute("newAutofit"); //moved to TextResizeModel
        }

        CacheResizeToFitText _cacheresizetofittext = CacheResizeToFitText.Empty;

        /// <summary>
        /// Deserialization construction is left entirely to the base class.
        /// </summary>
        protected TextBoxBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void OnModelChanged()
        {
            // Base handling runs first; then the cached paragraphs, if any, are told about the
            // change and the cached margins are dropped.
            base.OnModelChanged();
            paragraphs?.OnModelChanged();
            margins = null;
        }

        /// <summary>
        /// Writes the shape's current effective values onto the base copy model, converting bool
        /// properties to BoolState.
        /// </summary>
        protected override TModel CreateModelForCopy(StreamingContext context)
        {
            var model = base.CreateModelForCopy(context);
            ((TextBoxBaseShapeModel)model).Autofit = this.Autofit;
            ((TextBoxBaseShapeModel)model).TextShadow = this.TextShadow ? BoolState.True : BoolState.False;
            ((TextBoxBaseShapeModel)model).WrapText = this.WrapText ? BoolState.True : BoolState.False;
            ((TextBoxBaseShapeModel)model).TextMargins.Left = this.TextMarginLeft;
            ((TextBoxBaseShapeModel)model).TextMargins.Top = this.TextMarginTop;
            ((TextBoxBaseShapeModel)model).TextMargins.Right = this.TextMarginRight;
            ((TextBoxBaseShapeModel)model).TextMargins.Bottom = this.TextMarginBottom;
            ((TextBoxBaseShapeModel)model).DefaultHorizontalAlign = this.DefaultHorizontalAlign;
            //don't copy placeholder alignment to other non-placeholder objects
            if (!(this is IPlaceholder))
                ((TextBoxBaseShapeModel)model).HorizontalAlign = this.HorizontalAlign;
            ((TextBoxBaseShapeModel)model).VerticalAlign = this.VerticalAlign;
            ((TextBoxBaseShapeModel)model).TextDirection = this.TextDirection;
            return model;
        }

        /// <summary>
        /// A copy operation gets a fresh copy model; otherwise the live Model is returned. With no
        /// Appearance, no copy is made.
        /// </summary>
        protected override TModel ModelForContext(StreamingContext context)
        {
            bool copy = this.Appearance is not null && this.Appearance.IsCopyOperation(context);

            TModel model1 = Model;
            if (copy)
            {
                model1 = CreateModelForCopy(context);
            }
            return model1;
        }

        /// <summary>
        /// Determines whether the data object contains text content.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public static bool ClipboardContainsTextContent(IDataObject dataObject)
        {
            // Returns true when any of the listed text, RTF or StringContent formats is present,
            // checking them in order.
            return  dataObject.GetDataPresent(DataFormats.UnicodeText) ||
                    dataObject.GetDataPresent(RichTextBoxEx.CF_RTFNOOBJS) ||
                    dataObject.GetDataPresent(DataFormats.Rtf) ||
                    dataObject.GetDataPresent(DataFormats.Text) ||
                    dataObject.GetDataPresent(typeof(StringContent));
        }

        /// <summary>
        /// Loads the model text, with non-default fonts scaled, into a temporary editor and
        /// flattens its document into state text with a slide-bound style factory. The using block
        /// disposes the editor afterward.
        /// </summary>
        protected override string GetFormattedText()
        {
            using (var tb = new TextEditor(this))
            {
                tb.LoadRtfOrState(ScaleNonDefaultFonts(Model.Text), null, null);
                return tb.Control.Document.FlattenState(FlattenStateOptions.None, new Design.TextStyles.Model.TextStyleFactory(Slide), true);
            }

        }

        /// <summary>
        /// The flag is cleared before base deserialization, so a value from an earlier load does
        /// not carry over; the entry overload sets it when old margin keys are read.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            readOldMargins = false;
            base.LegacySetObjectData(info, context);

            //TextBox2 settings
            Model.MarginCalculationType = Serialization.TryGetValue(info, "margCalcType", MarginCalculationType.Legacy);
            // The current model value is the fallback when the key is absent.
            Model.WrapText = Serialization.TryGetValue(info, "_wraptext", Model.WrapText.Value);

            // The old combined alignment is read only when both new alignment values are still
            // Unknown.
            if (Model.HorizontalAlign == Zaldaren.DataModel.Enums.HorizontalAlign.Unknown && Model.VerticalAlign == Zaldaren.DataModel.Enums.VerticalAlign.Unknown)
            {
                // -1 is the sentinel for a missing value.
                var oldAlign = Serialization.TryGetValue(info, "contentalign", (System.Drawing.ContentAlignment)(-1));
                if (oldAlign != (System.Drawing.ContentAlignment)(-1))  //if old value exists...
                {
                    var isVerticalTop = oldAlign == System.Drawing.ContentAlignment.TopLeft ||
                                        oldAlign == System.Drawing.ContentAlignment.TopCenter ||
                                        oldAlign == System.Drawing.ContentAlignment.TopRight;

                    var isVerticalCenter = oldAlign == System.Drawing.ContentAlignment.MiddleLeft ||
                                           oldAlign == System.Drawing.ContentAlignment.MiddleCenter ||
                                           oldAlign == System.Drawing.ContentAlignment.MiddleRight;

                    var isHorizontalLeft = oldAlign == System.Drawing.ContentAlignment.TopLeft ||
                                           oldAlign == System.Drawing.ContentAlignment.MiddleLeft ||
                                           oldAlign == System.Drawing.ContentAlignment.BottomLeft;

                    var isHorizontalCenter = oldAlign == System.Drawing.ContentAlignment.TopCenter ||
                                             oldAlign == System.Drawing.ContentAlignment.MiddleCenter ||
                                             oldAlign == System.Drawing.ContentAlignment.BottomCenter;

                    // A non-top, non-middle value maps to Bottom and a non-left, non-center value
                    // maps to Right: BottomRight gives Bottom and Right, and MiddleLeft gives
                    // Middle and Left.
                    Model.VerticalAlign = isVerticalTop ? Zaldaren.DataModel.Enums.VerticalAlign.Top : isVerticalCenter ? Zaldaren.DataModel.Enums.VerticalAlign.Middle : Zaldaren.DataModel.Enums.VerticalAlign.Bottom;
                    Model.HorizontalAlign = isHorizontalLeft ? Zaldaren.DataModel.Enums.HorizontalAlign.Left : isHorizontalCenter ? Zaldaren.DataModel.Enums.HorizontalAlign.Center : Zaldaren.DataModel.Enums.HorizontalAlign.Right;
                }
            }
        }

        /// <summary>
        /// Returns true when an entry is consumed, starting with the base class. The Get* helpers
        /// below each end the chain at their key, and false means the entry is unknown here.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            object obj;

            if ((obj = entry.GetValue("paragraphs")) != null)
            {
                if (obj is IParagraphs par)
                    Model.Paragraphs = new ParagraphsModel((par as IXElementCreator).CreateXElement(EmptyWriter.Empty, "abc")); //old forward migration for buildonclick textboxes that haven't been saved yet

                // The cached wrapper is disposed and cleared so the next Paragraphs access wraps
                // the current model.
                paragraphs?.Dispose();
                paragraphs = null;
                return true; //skip this value
            }

            if (entry.GetEnumValue<Autofit>("autofit", Model.Autofit))
            {
                return true;
            }

            if (entry.GetEnumValue("textshadow", Model.TextShadow)) return true;

            if (entry.GetString(c, "plaintext", Model.PlainText)) return true;

            //Margins

            if ((obj = entry.GetValue("margins")) != null)
            {
                // Old margin objects are converted through their XML form, in the same way as
                // paragraphs.
                if (obj is IMargins m)
                    Model.Margins = new TextBoxMarginsModel((m as IXElementCreator).CreateXElement(EmptyWriter.Empty, "abc")); //old forward migration for buildonclick textboxes that haven't been saved yet
                // The cached margins are dropped so they are not used after the model changes.
                margins = null;
                return true; //skip this value
            }
            // The unprefixed keys mark old margin data, which later makes ShouldUpgradeText return
            // true and triggers UpgradeText.
            if (entry.GetInt32(c, "textmarginleft", Model.TextMargins.Left))
            {
                readOldMargins = true;
                return true;
            }
            if (entry.GetInt32(c, "textmarginright", Model.TextMargins.Right))
            {
                readOldMargins = true;
                return true;
            }
            if (entry.GetInt32(c, "textmargintop", Model.TextMargins.Top))
            {
                readOldMargins = true;
                return true;
            }
            if (entry.GetInt32(c, "textmarginbottom", Model.TextMargins.Bottom))
            {
                readOldMargins = true;
                return true;
            }
            // The underscore-prefixed margin keys are read without marking the data as old.
            if (entry.GetInt32(c, "_textmarginleft", Model.TextMargins.Left)) return true;
            if (entry.GetInt32(c, "_textmarginright", Model.TextMargins.Right)) return true;
            if (entry.GetInt32(c, "_textmargintop", Model.TextMargins.Top)) return true;
            if (entry.GetInt32(c, "_textmarginbottom", Model.TextMargins.Bottom)) return true;




            if (entry.GetEnumValue("defhorizalign", Model.DefaultHorizontalAlign)) return true;
            if (entry.GetEnumValue("horizontalalign", Model.HorizontalAlign)) return true;
            if (entry.GetEnumValue("verticalalign", Model.VerticalAlign)) return true;
            if (entry.GetEnumValue("textDirection", Model.TextDirection)) return true;


            if (entry.GetRectangleF(c, "textbounds", Model.TextBounds)) return true;



            if (entry.GetString(c, "lastresizeddefaultfontname", Model.TextResize.LastResizedDefaultFontName)) return true;
            if (entry.GetSingle(c, "lastresizeddefaultfontsize", Model.TextResize.LastResizedDefaultFontSize)) return true;

            if (entry.GetBoolean(c, "rtl", Model.RightToLeft)) return true;






            return false;
        }

        /// <summary>
        /// A text-aware restore state is used only when the text can be formatted.
        /// </summary>
        protected override ShapeRestoreState GetRestoreState()
        {
            if (CanFormatText)
                return new TextRestoreState();
            else
                return base.GetRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            // Text fields are recorded only when the restore state is text-aware.
            TextRestoreState trstate = rstate as TextRestoreState;
            if (trstate != null)
            {
                trstate.Text = InternalText;
                trstate.Autofit = Autofit;
                trstate.TextDirection = TextDirection;
                trstate.VerticalAlign = VerticalAlign;
            }

        }

        /// <summary>
        /// Reports a move when the base does, or when the text or autofit changed since the restore
        /// point. Text direction and vertical alignment are saved but not compared.
        /// </summary>
        protected override bool MovedOnRestore(ShapeRestoreState rstate)
        {
            if (base.MovedOnRestore(rstate))
                return true;

            TextRestoreState trstate = rstate as TextRestoreState;
            if (trstate != null && (trstate.Text != this.InternalText || trstate.Autofit != Autofit))
                return true;

            return false;
        }


        /// <summary>
        /// Upgrade is driven only by the old-margin flag set during legacy deserialization.
        /// </summary>
        protected virtual bool ShouldUpgradeText()
        {
            return readOldMargins;
        }

        /// <summary>
        /// Text the converter can handle is rewritten in place. An Aharoni default font is replaced
        /// by Arial, and paragraphs are rebuilt when the box enters or exits by first level.
        /// </summary>
        protected virtual void UpgradeText()
        {
            if (TextImportConverter.CanConvert(InternalText))
            {
                InternalText = new TextImportConverter(InternalText, Slide, this).Convert();
                if (DefaultFontName.Contains("Aharoni"))
                    Appearance.DefaultFontName = "Arial";

                if (EntersByFirstLevel || ExitsByFirstLevel)
                    BuildParagraphs();
            }
        }

        protected override ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
        {
            ShapeLayer layer = base.CreateShapeLayer(layers, shape);
            // Text layers get first-level setup right after the base creates them.
            if (layer is TextBoxBaseLayer textLayer)
            {
                textLayer.InitializeFirstLevel();
            }

            return layer;
        }

        public override void OnDeserializationComplete(object sender)
        {
            base.OnDeserializationComplete(sender);

            // Runs after base completion, so the model is fully read before the text is converted.
            if (ShouldUpgradeText())
                UpgradeText();
        }

        /// <summary>
        /// Adds each paragraph's timeline layers to the parent list, skipping layers already
        /// present so repeated binding adds no duplicates. A null parent stops after the base call.
        /// </summary>
        public override void BindTimeLayers(ThreadSafeList<Layer> parent)
        {
            base.BindTimeLayers(parent);

            if (parent is null)
                return;

            if (Paragraphs != null)
            {
                // Paragraphs are copied to an array before iterating.
                var paragraphs = Paragraphs.ToArray();

                foreach (IParagraphShape p in paragraphs)
                {
                    foreach (Layer layer in p.TimeLayerContexts.Layers)
                    {
                        if (!parent.Contains(layer))
                        {
                            parent.Add(layer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only first-level entry or exit gives the shape timeline children.
        /// </summary>
        public override bool HasChildren { get { return this.EntersByFirstLevel || ExitsByFirstLevel; } }

        /// <summary>
        /// Returns the shared empty list when there are no paragraphs; otherwise the paragraphs
        /// that implement ITime.
        /// </summary>
        public override IList<ITime> GetChildrenAsITime()
        {

            if (Paragraphs == null)
            {
                return TimelineService.Empty;
            }

            return Paragraphs.OfType<ITime>().ToList();
        }


        #region ISupportsSearching
        /// <summary>
        /// Null when the box has no text, otherwise the plain text.
        /// </summary>
        string Zaldaren.Model.ISupportsSearching.SearchString
        {
            get
            {
                if (HasText)
                {
                    return PlainText;
                }

                return null;
            }
        }
        #endregion

        /// <summary>
        /// The explicit ITextFormatter members forward to the class's own members.
        /// </summary>
        void ITextFormatter.NotifyEditing()
        {
            NotifyEditing();
        }

        void ITextFormatter.NotifyEdited()
        {
            NotifyEdited();
        }

        ThemeColorScheme ITextFormatter.ColorScheme => TextColorScheme;

        string ITextFormatter.EditText => EditText;
    }
}
