/*
 * Deletes a custom text style. The style is removed from the editing collection inside an undo
 * group and the slide view is committed. A progress dialog then runs the delete operation with
 * that same group, so all the changes undo as one step.
 */
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    public sealed class DeleteTextStyleCommand : BaseCommand, ITextStylesMenuCommand
    {
        private string toolTip;

        public override string Text
        {
            get
            {
                return Design.Properties.Resources.Delete;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return toolTip;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            ITextStyle textStyle = (ITextStyle)values[1];

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.Delete))
            {
                // Registering the collection before Remove lets the undo group restore the removed
                // style.
                undoGroup.Add(FormatterContext.EditingTextStyles);
                FormatterContext.EditingTextStyles.Remove(textStyle);
                SlideView.Commit(true, true);
                // The operation receives undoGroup, so whatever it changes joins the same undoable
                // step as the removal.
                using (var progressDialog = new TextStylesProgressDialog(new TextStylesDeleteOperation(textStyle, undoGroup)))
                {
                    progressDialog.ShowDialog();
                    return;
                }
            }
        }

        protected override void OnUpdate()
        {

        }

        public void Update(ITextStyle textStyle, bool consistentSelection)
        {
            // Only custom styles can be deleted, so the entry is hidden for every other type.
            Visible = textStyle.Type.IsCustom();
            toolTip = string.Format(Design.Properties.Resources.DeleteTextStyleToolTip, textStyle.DisplayName);
        }
    }
}
