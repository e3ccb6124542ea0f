/*
 * Edits an existing custom text style in place through the style dialog. When the dialog is
 * confirmed and the display name changed, a rename operation runs in a progress dialog within the
 * same undo group. Listeners are then notified and the text styles ribbon command is refreshed.
 */
using System.Collections.Generic;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.UI.Ribbon;
using static Zaldaren.Instances;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    public sealed class ModifyTextStyleCommand : BaseCommand, ITextStylesMenuCommand
    {
        private string toolTip;

        public override string Text
        {
            get
            {
                return Design.Properties.Resources.ModifyDotDotDot;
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

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.UpdateTextStyleCommandTransactionName))
            {
                // Captured before the dialog because the dialog edits textStyle itself, so this is
                // the only record of the previous name handed to the rename operation.
                string oldDisplayName = textStyle.DisplayName;

                if (!TextStyleDialog.ShowTextStyleDialog(textStyle, FormatterContext.EditingTextStyles, Design.Properties.Resources.ModifyStyle, MainForm))
                {
                    return;
                }

                Zaldaren.Instances.Analytics.Track("text-style-modified", new Dictionary<string, object> {
                    {"text-styles-style-level", textStyle.Level.ToString() },
                    {"text-styles-master-guid", ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString() },
                });

                // The comparison ignores case, so changing "Heading" to "heading" skips the
                // rename. Because return leaves the whole method, it also skips the notify and the
                // refresh below.
                if (oldDisplayName.Equals(textStyle.DisplayName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                using (var progressDialog = new TextStylesProgressDialog(new TextStylesRenameOperation(textStyle, undoGroup, oldDisplayName)))
                {
                    progressDialog.ShowDialog();
                }

                RibbonTextStylesCommand.NotifyStyleChanged();
            }

            // Reached only after a rename; a cancelled dialog or an unchanged name returns
            // earlier.
            Command.GetCommand<RibbonTextStylesCommand>().Update();
        }

        protected override void OnUpdate()
        {

        }

        public void Update(ITextStyle textStyle, bool consistentSelection)
        {
            Visible = textStyle.Type.IsCustom();
            toolTip = string.Format(Design.Properties.Resources.ModifyTextStyleToolTip, textStyle.DisplayName);
        }
    }
}
