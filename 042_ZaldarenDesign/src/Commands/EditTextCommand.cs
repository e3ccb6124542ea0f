/*
 * Starts inline text editing on a single selected text box, bound to F2. OnUpdate enables and
 * shows the command only when a slide is current and FormatterContext.Shapes holds exactly one
 * ITextBoxBase that can be edited inline. OnExecute repeats these checks before calling
 * InlineEdit.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Design.Shapes;
using Shortcut = System.Windows.Forms.Shortcut;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Represents a command for edit text
    /// </summary>
    public sealed class EditTextCommand : BaseCommand
    {
        internal EditTextCommand()
        {
            Events = ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.EditString16);
            Shortcut = Shortcut.F2;
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.EditTextCommandText;
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (ProjectProvider.CurrentSlide != null)
            {
                // Acts on the slide's SelectedShapes, while OnUpdate decided the enabled state
                // from FormatterContext.Shapes.
                var shapes = ProjectProvider.CurrentSlideBase.SelectedShapes;

                if (shapes.Count == 1)
                {
                    if (shapes[0] is ITextBoxBase textBox)
                    {
                        if (textBox.CanInlineEdit)
                        {
                            textBox.InlineEdit();
                        }
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Enabled = false;
            if (ProjectProvider.CurrentSlide != null)
            {
                var shapes = FormatterContext.Shapes;
                if (shapes.Count == 1)
                {
                    if (shapes[0] is ITextBoxBase textBox)
                    {
                        Enabled = textBox.CanInlineEdit;
                    }
                }
            }
            // Hidden whenever disabled; for example, two selected shapes, or one shape that is not
            // a text box, hide the command.
            Visible = Enabled;

        }

    }
}
