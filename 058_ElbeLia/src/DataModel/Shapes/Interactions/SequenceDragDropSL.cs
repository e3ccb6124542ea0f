/*
 * Defines the skin-layout control that stands for the sequence drag-and-drop list on the player
 * stage. It shows no display text of its own, defaults to a 12-point font with shrink autofit and
 * a size that is not user-defined, and publishes as a bwObjSequenceControl. Once the base has
 * initialized the stage object, it adds a "number_text" color taken from the scheme's
 * BackgroundMedium1 and a two-stop "hover" gradient taken from the player colors.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.ActionScript;
using Zaldaren.Design.Publish.Player.Flash;
using Zaldaren.Device;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Translation;
using Zaldaren.Validity;
using Zaldaren.Validity.Shapes;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    /// <summary>
    /// Skin layout
    /// </summary>
    /// <remarks>Skin layout.</remarks>
    public sealed class SequenceDragDropSL : Control<SequenceDragDropSLShapeModel>
    {
        public SequenceDragDropSL(SequenceDragDropSLShapeModel model)
            : base(model)
        {
        }

        public override string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme,
            ILanguage language = null)
        {
            // Always empty, because the list's text comes from its items.
            return string.Empty;
        }
        public override float GetDefaultFontSize()
        {
            return 12;
        }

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

        public override bool CanFormatText => false;

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // Fixed name set after the base initialization, so it replaces any name the base set.
            Name = "Sequence Drag and Drop";
            Autofit = Autofit.Shrink;
            UserDefinedSize = false;
        }

        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            return new bwObjSequenceControl();
        }

        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);

            // The cast relies on CreateStageObjectInstance having produced a bwObjSequenceControl;
            // the Colors list is created on demand so the adds below have a target.
            var obj = stageobj as bwObjSequenceControl;

            if (obj.Colors == null)
            {
                obj.Colors = new System.Collections.Generic.List<bwColor>();
            }

            // The number color is a linear fill built from NumberTextColor and added under the
            // name "number_text".
            var numberTextColor = new bwColor("number_text",
                new bwFill(NumberTextColor, 0, eFillType.linear));
            obj.Colors.Add(numberTextColor);

            var colors = new PlayerColors(ThemeColors);

            // Gradient for hover state
            var hoverColor = new bwFill();
            // The gradient runs from DragItemHover1 at stop 0 to DragItemHover2 at stop 100.
            hoverColor.AddColorStop(colors.DragItemHover1, 0);
            hoverColor.AddColorStop(colors.DragItemHover2, 100);
            obj.AddColor("hover", hoverColor);
        }

        public Color NumberTextColor
        {
            get
            {
                // Reads the color scheme from the model.
                return ThemeColors.GetColor(ThemeColorType.BackgroundMedium1, Model.ColorScheme);
            }
        }
    }
}
