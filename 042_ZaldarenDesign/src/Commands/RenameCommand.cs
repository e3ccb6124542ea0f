/*
 * Provides the Rename command for the single selected shape on the slide being edited. The Text
 * getter builds the label and also enables the command only when exactly one shape is selected.
 * OnExecute asks for a new name in a validating dialog and stores it as the shape's TypeName
 * inside an undo group. NameValidator is a virtual hook that subclasses extend with extra rules.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using System;
using Zaldaren.Resources;
using System.Windows.Forms;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands
{
    [Command("Rename")]
    public class RenameCommand : BaseCommand
    {
        protected RenameCommand() { }

        public override string Text
        {
            get
            {
                if (EditingSlide)
                {
                    var shapes = ProjectProvider.CurrentSlideBase.SelectedShapes;
                    // Enabled is set as a side effect of reading the label, so any selection other
                    // than one shape disables the command.
                    Enabled = shapes.Count == 1;
                    if (shapes.Count == 1)
                    {
                        var result = shapes[0].TypeName;
                        result = result.Replace("\n", "", StringComparison.Ordinal);
                        // Names longer than 30 characters are cut to their first 30 before the
                        // formatting resource is applied; a 45-character name keeps only
                        // characters 0 to 29.
                        if (result.Length > 30)
                        {
                            result = string.Format(Properties.Resources.RenameTextFormatting, result.Substring(0, 30));
                        }
                        return string.Format(Properties.Resources.RenameX, result);
                    }
                }
                return Properties.Resources.RenameCommandText;
            }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.RenameCommandTransactionName; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (EditingSlide)
            {
                var shapes = ProjectProvider.CurrentSlideBase.SelectedShapes;
                var text = shapes[0].TypeName;

                // The dialog starts from the current TypeName and writes the edited value back
                // through ref; the shape changes only when the dialog returns true.
                if (StringValidatorForm.ShowStringValidatorForm(MainForm, ref text, Properties.Resources.NameLabelText, string.Format(Properties.Resources.RenameX, shapes[0].DisplayName), string.Empty, NameValidator))
                {
                    using (UndoManager.BeginUndoGrouping(Properties.Resources.RenameCommandTransactionName))
                    {
                        shapes[0].TypeName = text;
                    }
                }
            }
        }

        protected virtual bool NameValidator(string schemeName)
        {
            return !string.IsNullOrEmpty(schemeName);
        }

        protected override void OnUpdate()
        {
            if (EditingSlide)
            {
                Refresh();
            }
            else
            {
                Enabled = false;
            }
        }
    }
}
