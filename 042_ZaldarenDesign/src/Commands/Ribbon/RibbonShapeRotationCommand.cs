/*
 * Spinner command that shows and sets the rotation of the selected shapes through
 * FormatterContext.ShapeRotation. SetValue writes the spinner's value to the context, and OnUpdate
 * reads it back and decides whether the spinner is visible and enabled.
 */
using System.Linq;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapeRotationCommand : RibbonSpinnerCommand
    {
        public override string Text => Zaldaren.Design.Properties.Resources.RotationColon;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ShapeRotationToolTip;

        protected override string SpinnerSuffix => Zaldaren.Design.Properties.Resources.DegreesPostFix;

        public RibbonShapeRotationCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged |
                     ProjectEvent.ShapeSelectionChanged;
            Enabled = false;
            Visible = false;
        }

        protected override void SetValue(float newValue)
        {
            UI.Ribbon.FormatterContext.ShapeRotation = newValue;
        }

        protected override void OnUpdate()
        {
            // The Any check is needed because All returns true on an empty sequence; without it,
            // an empty selection would show the spinner.
            Visible = UI.Ribbon.FormatterContext.ShapesToFormat.Any() && UI.Ribbon.FormatterContext.ShapesToFormat.All(shape => shape is IRotatable);
            this.Enabled = this.Visible && HasProject && UI.Ribbon.FormatterContext.CanSize;
            // do not update angle if we just created a new shape.
            if (UI.Ribbon.FormatterContext.Shapes.Count == 1 && UI.Ribbon.FormatterContext.Shapes[0].Layer.New)
            {
                // Visible and Enabled have already been set by this point, so only the spinner's
                // value and indeterminate flag are left as they were.
                return;
            }
            var value = UI.Ribbon.FormatterContext.ShapeRotation;
            // A ShapeRotation of float.MaxValue is shown as 0 with the spinner marked
            // indeterminate; any other value is shown as is.
            this.Spinner.Value = value == float.MaxValue ? 0 : value;
            this.Spinner.Indeterminate = value == float.MaxValue;
        }
    }
}
