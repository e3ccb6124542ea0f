/*
 * Shared base for the font ribbon commands. It starts visible but disabled, and it listens both
 * for ViewChanged project events and for FormatterContext.Change, which schedules an idle update.
 * OnUpdate enables the command only while rich text is being edited on a slide; subclasses call it
 * first and then narrow Enabled or set Checked. The static CheckIfNeedInlineEdit helpers route an
 * edit through Stage so that a text box's default style and its inline document change together.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Text;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonFontBaseCommand : BaseCommand
    {
        protected RibbonFontBaseCommand()
        {
            Visible = true;
            Enabled = false;
            Events |= ProjectEvent.ViewChanged;

            // Subscribed for the command's lifetime; Dispose removes the handler, so a disposed
            // command is no longer called on formatter changes.
            FormatterContext.Change += FormatterContext_Change;
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        private void FormatterContext_Change(object sender, EventArgs e)
        {
            UpdateWhenIdle();
        }

        /// <summary>
        /// The lambda sets or clears the style bit on the text box default before running action on
        /// the document. For example, Bold|Italic with fontStyle Bold and value false becomes
        /// Italic. The method returns whatever Stage.CheckIfNeedInlineEdit reports.
        /// </summary>
        protected static bool CheckIfNeedInlineEdit(System.Drawing.FontStyle fontStyle, bool value, Action<ITextDocument> action)
        {
            return Stage.CheckIfNeedInlineEdit(textBox =>
            {
                if (value)
                {
                    textBox.Appearance.DefaultFontStyle |= fontStyle;
                }
                else
                {
                    textBox.Appearance.DefaultFontStyle &= ~fontStyle;
                }

                textBox.InlineEdit((Action<ITextDocument>)action);
            });
        }

        protected static bool CheckIfNeedInlineEdit(Action<ITextDocument> action)
        {
            return Stage.CheckIfNeedInlineEdit(textBox => textBox.InlineEdit(action));
        }

        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// How many of the selected shapes hold text whose paragraphs can be indented (promoted or
        /// demoted).
        /// </summary>
        protected static int IndentableSelectedPanelCount =>
            ProjectProvider.CurrentSlideBase?.SelectedShapes.OfType<ITextBoxBase>().Count() ?? 0;

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = FormatterContext.EditingRtf && EditingSlide;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            FormatterContext.Change -= FormatterContext_Change;
        }
    }
}
