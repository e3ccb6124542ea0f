/*
 * Debug command that returns every selected shape on the current slide to its defaults. After the
 * general Reset it clears the user-defined location, size and placeholder-location flags and the
 * placeholder text. It then applies extra resets to shapes that are text boxes or placeholders,
 * and a shape that is both gets both sets.
 */
using System.Windows.Forms;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Commands
{
    public sealed class ResetPropertiesCommand : BaseCommand
    {
        internal ResetPropertiesCommand()
        {
            Shortcut = Shortcut.None;
        }

        public override string Text
        {
            get { return "Reset properties (Debug)"; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            foreach (var shape in ProjectProvider.CurrentSlideBase.Shapes.Selected)
            {
                shape.Reset();
                shape.UserDefinedLocation = false;
                shape.UserDefinedSize = false;
                shape.UserPlaceholderLocation = false;
                shape.ResetPlaceholderText();
                var textBox = shape as ITextBoxBase;
                if (textBox != null)
                {
                    textBox.ResetAutofit();
                    textBox.ResetWrapText();
                }
                var placeholder = shape as IPlaceholder;
                if (placeholder != null)
                {
                    placeholder.ResetText();
                    placeholder.Defaults.Reset();
                    placeholder.Appearance.Reset();
                }
            }
        }

        protected override void OnUpdate()
        {
            var visible = false;
            if (Project != null
                && ProjectProvider.CurrentSlideBase != null
                && ProjectProvider.CurrentSlideBase.Shapes != null
                && ProjectProvider.CurrentSlideBase.Shapes.Selected != null)
            {
                // Each link of the chain is checked for null first, so an update with no project
                // or slide open does not dereference null; the command is shown and enabled only
                // when at least one shape is selected.
                visible = ProjectProvider.CurrentSlideBase.Shapes.Selected.Count > 0;
            }
            Visible = visible;
            Enabled = visible;
        }
    }
}
