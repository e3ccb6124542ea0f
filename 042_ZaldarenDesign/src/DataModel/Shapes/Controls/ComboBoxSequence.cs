/*
 * Provides the drop-list shape for sequence questions, with the same text handling as
 * ComboBoxMatching. The correct answer is kept as rich text in the model, and when not Editable,
 * GetTextCore swaps the player's drop-list template into the shape text whenever it differs from
 * Model.CachedText. Unlike the matching variant, Editable toggles text wrapping rather than size
 * handles, and text changes reach the parent through NotifyChildMoved. Reading CorrectAnswerText
 * also fills an empty model value with an empty RTF document. Publishing adds a review color to
 * the droplist but leaves its depth as the base sets it.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    using System;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Zaldaren.Bridgewater.Common.Drawing;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Publish.Player;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Resources;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.Drawing.Theme;
    using Translation;
    using Model;
    using Model.Text;
    using Player;
    using Publish.Player;
    using Resources;
    using Zaldaren.Runtime.Serialization;
    using Shapes.Controls;
    using Undo;
    using Windows.Forms.Spelling;
    using AnswerShapes = Zaldaren.Design.Shapes;

    [Serializable]
    public sealed class ComboBoxSequence : ComboBox<ComboBoxSequenceShapeModel>,
        IComboBoxSequenceShape,
        AnswerShapes.IChoice,
        IGenericTextBlockClient
    {

        public ComboBoxSequence() : base(new ComboBoxSequenceShapeModel())
        {

        }

        public ComboBoxSequence(ComboBoxSequenceShapeModel model) : base(model)
        {

        }

        private ComboBoxSequence(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// Turns autofit off and zeroes vertical margins after base setup, which replaces the
        /// WidthAndHeight default from ComboBox&lt;TModel&gt;.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            this.Autofit = Autofit.None;
            this.RemoveMargins();
        }

        /// <summary>
        /// Zeroes the top and bottom margins and text margins; left and right are left alone.
        /// </summary>
        private void RemoveMargins()
        {
            this.Margins.Top = 0;
            this.Margins.Bottom = 0;
            this.TextMarginTop = 0;
            this.TextMarginBottom = 0;
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(ComboBoxSequenceLayer);
            }
        }

        /// <summary>
        /// Printing builds rich text from the template without caching, and editable returns the
        /// base text. Otherwise Text is rewritten only when the template differs from CachedText,
        /// then the base text is returned.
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

        /// <summary>
        /// Skipped while Paragraphs is null, so the cache stays stale and the next call retries.
        /// The cache is written before Text, so a GetTextCore reached from the text change sees a
        /// match.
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
        /// Any parent is told through NotifyChildMoved, with this shape as the child; with no
        /// parent nothing happens.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Parent?.NotifyChildMoved(this);
        }

        /// <summary>
        /// Only a real change has an effect: wrapping follows the new flag, and turning editing on
        /// sets the right text margin to 25.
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
                    this.WrapText = value;
                    if (this.Model.IsEditable)
                    {
                        this.TextMarginRight = 25;
                    }
                }
            }
        }

        /// <summary>
        /// The language argument is not used; the state's text goes through GetTextCore.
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
        /// The time-layer icon is the drop-list stock image.
        /// </summary>
        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.PublishBridgewaterDropListItemPNG;
            }
        }
        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            return this.CreateObjectDataInstance(e);
        }

        /// <summary>
        /// Adds a "review_text" color from the theme's Accent1 to the droplist built by
        /// ComboBox&lt;TModel&gt;, creating the Colors list first if it is unset.
        /// </summary>
        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);
            var reviewText = new bwColor("review_text", new bwFill(this.ThemeColors.GetColor(ThemeColorType.Accent1, this.ColorScheme)));
            var droplist = stageobj as bwObjDroplist;

            if (droplist.Colors == null)
            {
                droplist.Colors = new System.Collections.Generic.List<bwColor>();
            }

            droplist.Colors.Add(reviewText);
        }

        /// <summary>
        /// Legacy keys correctanswertext, cachedtext and editable are read into the model, after
        /// the base has had first claim on the entry.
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
            get
            {
                // This getter has a side effect: an empty model answer is replaced by an empty RTF
                // document in the default font and choice color, so callers never get an empty
                // string back. Editable does not change what is returned.
                if (string.IsNullOrEmpty(this.Model.CorrectAnswerText))
                {
                    this.Model.CorrectAnswerText.Text = Zaldaren.Design.Shapes.Answer.GetRTF(string.Empty, this.DefaultFont, ZaldarenColors.ChoiceForeColor);
                }
                return this.Model.CorrectAnswerText;
            }
            set
            {
                // The value must not be null. Plain text is wrapped as RTF in a color resolved
                // from DefaultForeColor's theme color type and the scheme, not the fixed choice
                // color used by the getter.
                if (!value.StartsWith("{\\rtf"))
                {
                    value = Zaldaren.Design.Shapes.Answer.GetRTF(value, this.DefaultFont, this.ThemeColors.GetColor(this.DefaultForeColor.ThemeColorType, this.ColorScheme));
                }

                // Compared against the model's Text; a change registers an undo step whose setter
                // writes the model text and marks the shape dirty.
                if (this.Model.CorrectAnswerText.Text != value)
                {
                    this.RegisterUndo((oldValue) =>
                    {
                        this.Model.CorrectAnswerText.Text = oldValue;
                        this.MakeDirty();

                    }, () => this.Model.CorrectAnswerText.Text, value,
                        Zaldaren.Design.Properties.Resources.ChangeChoiceTextTransactionName);
                }
            }
        }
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

        string AnswerShapes.IChoice.PlainText
        {
            get
            {
                // Plain text of the stored model answer.
                return Zaldaren.Design.Shapes.Answer.GetPlainText(this.Model.CorrectAnswerText);
            }
        }

        #region IGenericTextBlockClient


        /// <summary>
        /// Editable shapes spell-check their own text; otherwise a block for the correct answer is
        /// added. Because the getter fills an empty answer with RTF, the emptiness check below is
        /// made against that RTF.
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
        /// Same key names as ComboBoxMatching, so both read the same legacy entries.
        /// </summary>
        private static class SerializationConstants
        {
            public const string CorrectAnswerText = "correctanswertext";
            public const string CachedText = "cachedtext";
            public const string IsEditable = "editable";
        }
    }
}
