/*
 * Adapts the drop-list shape for use inside a labeled drop-down in matching questions. The correct
 * answer is kept as rich text in the model. When the shape is not Editable, GetTextCore keeps the
 * shown text equal to the player's drop-list template, rebuilding the rich text whenever that
 * template differs from Model.CachedText; OnRightToLeftChanged clears the cache to force that
 * rebuild. Editable decides whether Text or the stored answer counts as the correct answer, what
 * is spell-checked and which size handles appear. Text changes and resizes are pushed to the
 * ILabeledDropDownShape parent, and publishing places the control relative to it.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    using System;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Zaldaren.Bridgewater.Player.Actions;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.DataModel.SimpleTypes;
    using Drawing;
    using Zaldaren.Drawing.Theme;
    using Globalization;
    using Model;
    using Model.Text;
    using Player;
    using Publish;
    using Publish.Player;
    using Resources;
    using Zaldaren.Runtime.Serialization;
    using Shapes.Controls;
    using Zaldaren.Timeline.Model;
    using Undo;
    using Windows.Forms.Spelling;
    using Zaldaren.Bridgewater.Common.Drawing;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.DataModel.Enums;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Accessibility;
    using Ai;
    using ErrorList;
    using ErrorList.Issues;
    using Shapes;
    using Zaldaren.Design.Publish.Player;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Translation;
    using ErrorIssue = ErrorList.Issues.ErrorIssue;
    using License = Zaldaren.Design.Shapes.License;
    using HighlightColor = Zaldaren.Drawing.Theme.HighlightColor;
    using ThemeColor = Zaldaren.Drawing.Theme.ThemeColor;
    using AnswerShapes = Zaldaren.Design.Shapes;

    [Serializable]
    public sealed class ComboBoxMatching : ComboBox<ComboBoxMatchingShapeModel>,
        IComboBoxMatchingShape,
        AnswerShapes.IChoice,
        IGenericTextBlockClient
    {


        public override ThemeColor DefaultForeColor
        {
            get
            {
                return ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor, 100000);
            }
            set
            {
                base.DefaultForeColor = value;
            }
        }

        /// <summary>
        /// Zeroes only the top and bottom margins and text margins; left and right stay as they
        /// are, and Editable later sets the right text margin.
        /// </summary>
        private void RemoveMargins()
        {
            this.Margins.Top = 0;
            this.Margins.Bottom = 0;
            this.TextMarginTop = 0;
            this.TextMarginBottom = 0;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // Clearing the cache makes the next non-editable GetTextCore see a mismatch and
            // rebuild the rich text.
            this.Model.CachedText.Text = string.Empty;
        }

        /// <summary>
        /// Does nothing while Paragraphs is null, which leaves the cache stale so a later call
        /// retries. Otherwise the cache is written before Text, so any GetTextCore reached from the
        /// text change finds a match and does not rebuild again.
        /// </summary>
        private void UpdateRtf(string plainText, string richText)
        {
            if (this.Paragraphs != null)
            {
                var rtf = this.GetRtf(plainText, richText);
                this.Model.CachedText.Text = plainText;
                this.Text = rtf;
            }
        }

        /// <summary>
        /// Has three cases. Printing returns fresh rich text built from the template, without
        /// touching the cache or Text. Editable returns the base text unchanged. Otherwise the
        /// template is compared with CachedText, and only a difference, such as the first call or a
        /// cleared cache, rewrites Text before the base result is returned.
        /// </summary>
        protected override string GetTextCore(string text, DrawingTheme drawingTheme)
        {
            if (this.PaintingForPrint)
            {
                return this.GetRtf(this.PlayerTemplateString, base.GetTextCore(text, drawingTheme));
            }

            if (this.Editable)
            {
                return base.GetTextCore(text, drawingTheme);
            }

            var plainText = this.PlayerTemplateString;
            if (plainText != this.Model.CachedText.Text)
            {
                this.UpdateRtf(plainText, base.GetTextCore(text, drawingTheme));
            }

            return base.GetTextCore(text, drawingTheme);
        }
        protected override void SetTextCore(string value)
        {
            base.SetTextCore(value);
        }

        /// <summary>
        /// The language argument is not used; the state's text goes through GetTextCore, so display
        /// follows the same printing, editable and template rules.
        /// </summary>
        public override string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme, ILanguage language = null)
        {
            return this.GetTextCore(shapeState.Text, drawingTheme);
        }

        public override float GetDefaultFontSize()
        {
            return 12;
        }

        /// <summary>
        /// Measures the stored correct answer, not the displayed template. The rich text is laid
        /// out at the document scale for the given height, then the outer and text margin widths
        /// are added. For example, a text width of 80, margins 4 wide and text margins 10 wide give
        /// 94.
        /// </summary>
        public int GetNaturalWidth(float height)
        {
            using (var editor = new TextEditor(this))
            {
                editor.LoadRtfOrState(this.CorrectAnswerText);
                editor.Control.Document.Scale = this.DocumentScaleFactor;
                var width = editor.Control.GetNaturalWidth((int)height);
                var bounds = Rectangle.Round(this.Location);
                var margins = this.GetMargins(bounds);
                var textMargins = this.GetTextMargins();
                return width + margins.Width + textMargins.Width;

            }
        }

        /// <summary>
        /// Editable shapes spell-check their own text through the base. Otherwise a single
        /// GenericTextBlock for the correct answer is added, and only when that answer is not
        /// empty.
        /// </summary>
        public override void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            if (this.Editable)
            {
                base.AddBlocksToSpellCheck(blocks);
                return;
            }

            if (!string.IsNullOrEmpty(this.CorrectAnswerText))
            {
                var block = new GenericTextBlock(this, "CorrectAnswerText");
                blocks.Add(block);
            }
        }

        /// <summary>
        /// Only a real change has an effect: the handles are refreshed, and turning editing on sets
        /// the right text margin to 25.
        /// </summary>
        public bool Editable
        {
            get
            {
                return this.Model.IsEditable;
            }
            set
            {
                if (this.Model.IsEditable != value)
                {
                    this.Model.IsEditable = value;
                    this.FixHandles();
                    if (this.Model.IsEditable)
                    {
                        this.TextMarginRight = 25;
                    }
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.NotifyParentTextChanged();
        }

        /// <summary>
        /// Only a parent that is an ILabeledDropDownShape is told; with any other parent, or none,
        /// the call is skipped.
        /// </summary>
        private void NotifyParentTextChanged()
        {
            var parent = this.Parent as ILabeledDropDownShape;
            parent?.NotifyComboTextChanged();
        }

        /// <summary>
        /// After the base resize, the parent lays itself out again at its current location and is
        /// then told of the text change, so it works from the new combo size.
        /// </summary>
        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);
            var parent = this.Parent as ILabeledDropDownShape;
            if (parent != null)
            {
                parent.PerformLayout(parent.Location);
                parent.NotifyComboTextChanged();
            }
        }

        /// <summary>
        /// Editable shapes get side handles; non-editable ones get none.
        /// </summary>
        private void FixHandles()
        {
            if (this.Editable)
            {
                this.Layer.SizeHandles = Zaldaren.Drawing.Imaging.Handles.Sides;
            }
            else
            {
                this.Layer.SizeHandles = Zaldaren.Drawing.Imaging.Handles.None;
            }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(ComboBoxMatchingLayer);
            }
        }

        /// <summary>
        /// After base setup the shape drops its vertical margins, stops autofitting and wraps text,
        /// which replaces the WidthAndHeight autofit default from ComboBox&lt;TModel&gt;.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            this.FixHandles();
            this.RemoveMargins();
            this.Autofit = Autofit.None;
            this.WrapText = true;
        }


        public ComboBoxMatching() : base(new ComboBoxMatchingShapeModel())
        {

        }

        public ComboBoxMatching(ComboBoxMatchingShapeModel model) : base(model)
        {

        }

        private ComboBoxMatching(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {

        }


        /// <summary>
        /// Requires Parent to be an ILabeledDropDownShape, since the cast throws otherwise. The
        /// show action for this control's publish path is placed at the parent's ActualStartTime.
        /// </summary>
        protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            timeLine.AddAction(((ILabeledDropDownShape) this.Parent).ActualStartTime,
                PlayerUtils.GetShowAction(this.GetPublishPath()));
        }



        /// <summary>
        /// Builds the path from this shape's UniqueKey, prefixed by the grandparent's key when
        /// there is one; the direct parent's key is not part of it. For example, key "c1" under a
        /// parent that sits under "g7" gives BuildPath("g7", "c1").
        /// </summary>
        public override string GetPublishPath()
        {

            var path = this.UniqueKey;
            if (this.Parent?.Parent != null)
            {
                path = PlayerUtils.BuildPath(
                    this.Parent.Parent.UniqueKey,
                    path);
            }

            return path;
        }

        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            return this.CreateObjectDataInstance(e);
        }


        /// <summary>
        /// After base setup the droplist is set to resume, gets a "review_text" color from the
        /// theme's Accent1, and is placed above its parent's layer band.
        /// ComboBox&lt;TModel&gt;.CreateStageObjectInstance builds a bwObjDroplist, which is the
        /// type this as-cast expects.
        /// </summary>
        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);

            stageobj.Resume = true;
            var reviewText = new bwColor("review_text", new bwFill(this.ThemeColors.GetColor(ThemeColorType.Accent1, this.ColorScheme)));
            var droplist = stageobj as bwObjDroplist;

            // Colors may be unset on a new droplist, so a list is created before adding to it.
            if (droplist.Colors == null)
            {
                droplist.Colors = new List<bwColor>();
            }

            droplist.Colors.Add(reviewText);
            var parent = this.Parent;
            if (parent != null)
            {
                // Each parent layer index takes a band of 100 depths. For example, StartingDepth
                // 1000 and LayerIndex 3 give 1000 + 300 + 1 = 1301.
                stageobj.Depth = this.Slide.StartingDepth + (parent.LayerIndex * 100) + 1;
            }
        }

        /// <summary>
        /// Handles are refreshed only once a Layer exists, because FixHandles writes to
        /// Layer.SizeHandles.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            if (this.Layer != null)
            {
                this.FixHandles();
            }
        }

        /// <summary>
        /// Extends the legacy chain with correctanswertext, cachedtext and editable, each read
        /// straight into the model; the first handler that claims the entry ends the chain.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context)
        {

            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetString(c, SerializationConstants.CorrectAnswerText, this.Model.CorrectAnswerText))
            {
                return true;
            }

            if (entry.GetString(c , SerializationConstants.CachedText , this.Model.CachedText))
            {
                return true;
            }


            if (entry.GetBoolean(c, SerializationConstants.IsEditable, this.Model.IsEditable))
            {
                return true;
            }

            return false;
        }

        public string CorrectAnswerText
        {
            // Editable shapes treat their own Text as the answer; others return the stored model
            // value.
            get
            {
                return this.Editable
                    ? this.Text
                    : (string)this.Model.CorrectAnswerText;
            }
            // The value must not be null, since StartsWith is called on it. Text without an RTF
            // header is first wrapped as RTF in the default font and choice color, so "Paris"
            // becomes an RTF document. An unchanged value registers nothing; otherwise
            // RegisterUndo gets a setter that writes the model text and marks the shape dirty, a
            // getter, the new value and the transaction name.
            set
            {
                if (!value.StartsWith("{\\rtf"))
                {
                    value = Answer.GetRTF(value, this.DefaultFont, ZaldarenColors.ChoiceForeColor);
                }

                if (this.Model.CorrectAnswerText != value)
                {
                    this.RegisterUndo((oldValue) =>
                    {
                        this.Model.CorrectAnswerText.Text = oldValue;
                        this.MakeDirty();

                    }, () => this.Model.CorrectAnswerText.Text, value,
                        Design.Properties.Resources.ChangeChoiceTextTransactionName);
                }
            }
        }

        /// <summary>
        /// IChoice.Text reads and writes the correct answer rather than the shape text, so the RTF
        /// wrapping and undo step of CorrectAnswerText apply.
        /// </summary>
        string AnswerShapes.IChoice.Text
        {
            get
            {
                return this.CorrectAnswerText;
            }
            set
            {
                this.CorrectAnswerText = value;
            }
        }

        /// <summary>
        /// Always derived from the stored model answer, even when Editable makes CorrectAnswerText
        /// return Text.
        /// </summary>
        string AnswerShapes.IChoice.PlainText
        {
            get
            {
                return Answer.GetPlainText(this.Model.CorrectAnswerText);
            }
        }

        protected override bool UsesTimeline
        {
            get
            {
                return false;
            }
        }

        #region IGenericTextBlockClient

        /// <summary>
        /// The spell-check block identifies this client by the shape's own Guid.
        /// </summary>
        public Guid BlockGuid
        {
            get
            {
                return this.Guid;
            }
        }

        string IGenericTextBlockClient.SpellingLink
        {
            get { return this.Slide.SpellingContextLinkText; }
        }

        void IGenericTextBlockClient.SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
            this.SpellingLinkClicked(e);
        }

        #endregion


        void IShape.AddHistory(string actionName)
        {
            this.AddHistory(actionName);
        }

        /// <summary>
        /// Key names matched against legacy entries; changing them would stop older data from being
        /// recognised.
        /// </summary>
        private static class SerializationConstants
        {
            public const string CorrectAnswerText = "correctanswertext";
            public const string CachedText = "cachedtext";
            public const string IsEditable = "editable";
        }
    }
}
