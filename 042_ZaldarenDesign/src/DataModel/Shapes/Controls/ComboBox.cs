/*
 * Defines the drop-list shape in two layers: a sealed ComboBox bound to ComboBoxShapeModel, and
 * the generic ComboBox<TModel> base that the matching and sequence variants in this folder also
 * extend. The base sets the control's defaults: button size, left and middle alignment, solid fill
 * and a fixed fore color. It builds a bwObjDroplist stage object with hover fills for the player,
 * and implements IChoice, where only Correct and IncludeInShuffle hold state. Subclasses get two
 * helpers, PlayerTemplateString and GetRtf, which together put the player's drop-list placeholder
 * into the shape's rich text.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    using System;
    using System.Drawing;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using Ai;
    using Zaldaren.Accessibility;
    using Zaldaren.Animations;
    using Zaldaren.Bridgewater.Common.Drawing;
    using Zaldaren.Bridgewater.Player.Actions;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.DataModel.Design.Shapes.Controls;
    using Zaldaren.DataModel.SimpleTypes;
    using DocumentFormat.OpenXml;
    using Drawing;
    using Zaldaren.Drawing.Theme;
    using ErrorList.Issues;
    using Model;
    using Model.Text;
    using Player;
    using Publish;
    using Publish.Player;
    using Resources;
    using Zaldaren.Runtime.Serialization;
    using Shapes;
    using Shapes.Controls;
    using Zaldaren.Timeline.Model;
    using Translation;
    using Undo;
    using Windows.Forms.Spelling;
    using Zaldaren.Design.Shapes.Controls;
    using ErrorIssue = ErrorList.Issues.ErrorIssue;
    using License = Zaldaren.Design.Shapes.License;
    using HighlightColor = Zaldaren.Drawing.Theme.HighlightColor;
    using ThemeColor = Zaldaren.Drawing.Theme.ThemeColor;
    using Resources = Design.Properties.Resources;
    using AnswerShapes = Zaldaren.Design.Shapes;

    [Serializable]
    public sealed class ComboBox : ComboBox<ComboBoxShapeModel>
    {
        public ComboBox() : base(new ComboBoxShapeModel())
        {

        }

        public ComboBox(ComboBoxShapeModel model) : base(model)
        {

        }

        /// <summary>
        /// Serialization constructor; the runtime formatter finds it by its signature, so it is
        /// needed even though nothing in code calls it.
        /// </summary>
        private ComboBox(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {

        }

    }

    /// <summary>
    /// Generic over the shape model, so each variant keeps its own model type while sharing layout,
    /// player and choice behaviour.
    /// </summary>
    [Serializable]
    public abstract class ComboBox<TModel> : ListControl<TModel>,
        IComboBoxShape,
        AnswerShapes.IChoice
        where TModel : ComboBoxShapeModel, new()
    {
        /// <summary>
        /// Backing store for Correct; it is held on the shape itself, whereas IncludeInShuffle is
        /// held on Model.
        /// </summary>
        private bool correct;

        protected ComboBox(TModel model) : base(model)
        {

        }

        protected ComboBox(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {

        }

        public override Size DefaultSize
        {
            get
            {
                return new Size(ShapeDefaults.ButtonWidth,
                    ShapeDefaults.ButtonHeight);
            }
        }

        protected override Autofit LegacyDefaultAutofit
        {
            get
            {
                return Autofit.HeightAndWidth;
            }
        }

        protected override Autofit DefaultAutofit
        {
            get
            {
                return Autofit.WidthAndHeight;
            }
        }

        public override ThemeColor DefaultForeColor
        {
            get
            {
                // Always the fixed choice fore color, whatever the theme or any value passed to
                // the setter.
                return ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor, 100000);
            }
            set
            {
                base.DefaultForeColor = value;
            }
        }

        public override HorizontalAlign DefaultHorizontalAlign
        {
            get
            {
                return HorizontalAlign.Left;
            }
        }

        public override VerticalAlign DefaultVerticalAlign
        {
            get
            {
                return VerticalAlign.Middle;
            }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(ComboBoxLayer);
            }
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // These run after base initialization, so they win over anything base.InitializeShape
            // sets for the name or fill type.
            this.Model.Name = Resources.ComboBox;
            this.Appearance.FillType = Zaldaren.DataModel.Enums.FillType.Solid;
        }

        protected string PlayerTemplateString
        {
            get
            {
                // The current project provider must implement IPlayerDataProvider, or this cast
                // throws InvalidCastException. The drop-list string it returns is what the
                // subclasses show in place of the shape text when printing or when not editable.
                return ((IPlayerDataProvider) ProjectProvider.Current)
                    .PlayerData
                    .GetKnownString(Zaldaren.DataModel.Enums.KnownPlayerString.DropList);
            }
        }

        /// <summary>
        /// Returns the editor state of richText with all of its content replaced by plainText. For
        /// example, a formatted "Answer" with plainText "Select" yields a state whose text is
        /// "Select". The TextEditor is disposed when the using block ends.
        /// </summary>
        protected string GetRtf(string plainText, string richText)
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(richText);
                // Selecting everything first makes the assignment below replace the whole document
                // rather than insert at the caret.
                editor.Control.SelectAll();
                editor.Control.Document.Selection.Text = plainText;
                return editor.Control.Document.State;
            }
        }

        /// <summary>
        /// Set by callers around print rendering; the subclasses' GetTextCore reads it to return
        /// the template string instead of the live text.
        /// </summary>
        public bool PaintingForPrint { get; set; }


        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            // Hover fills for list items and the drop button are taken from the theme through
            // PlayerColors and stored on the stage object under the names "item_hover" and
            // "button_hover".
            var bwObj = new bwObjDroplist(DrawingTheme);
            var colors = new PlayerColors(this.ThemeColors);
            bwObj.AddColor("item_hover", new bwFill(colors.ListItemHover, 90, eFillType.linear));
            bwObj.AddColor("button_hover", new bwFill(colors.ListButtonHover, 90, eFillType.linear));
            return bwObj;
        }

        protected override bool ExportText
        {
            get
            {
                return false;
            }
        }

        public bool Correct
        {
            get
            {
                return correct;
            }
            set
            {
                correct = value;
            }
        }

        /// <summary>
        /// A drop list carries no score or feedback of its own: Points is always 0 and FeedbackText
        /// always null, and both setters discard the value.
        /// </summary>
        public int Points
        {
            get
            {
                return 0;
            }
            set
            {

            }
        }

        public string FeedbackText
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        /// <summary>
        /// IChoice.Text maps onto the shape's own text here; the matching and sequence subclasses
        /// re-implement it to use their correct-answer text.
        /// </summary>
        string AnswerShapes.IChoice.Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public bool IncludeInShuffle
        {
            get
            {
                return this.Model.IncludeInShuffle;
            }
            set
            {
                this.Model.IncludeInShuffle = value;
            }
        }

        /// <summary>
        /// Null at this level; virtual so a subclass can supply answers.
        /// </summary>
        public virtual AnswerShapes.AnswerCollection Answers
        {
            get
            {
                return null;
            }
        }


        protected override bool LegacySetObjectData(
            SerializationEntry entry,
            IFormatterConverter c,
            StreamingContext context)
        {
            // Each legacy handler returns true once it has consumed the entry. The base gets first
            // claim, and the checks below run only for keys it did not take.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            // Reads the "includeInShuffle" key into the model when the entry matches it.
            if (entry.GetBoolean(c, SerializationConstants.IncludeInShuffle, this.Model.IncludeInShuffle))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Explicit IShape.AddHistory forwards to the class's own AddHistory.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            this.AddHistory(actionName);
        }

        private static class SerializationConstants
        {
            public const string IncludeInShuffle = "includeInShuffle";
        }


    }
}
