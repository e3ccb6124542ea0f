/*
 * Spell-checks the whole current project inside one undo group. First, any pending shape add on
 * the slide view is cancelled and its edits are committed. When the command is invoked from a
 * ribbon button, the main form is told a ribbon popup is open for the duration, and the finally
 * block resets it even if the check throws.
 */
using System.Linq;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Spelling;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Commands;

public class SpellingCommand : BaseCommand {
    protected SpellingCommand() {
        Shortcut = Shortcut.F7;
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.Spellcheck);
    }

    public override string Text => Properties.Resources.SpellingCommandText;

    public override string ToolTipTitle => Properties.Resources.SpellingCommandToolTipTitle;

    protected override void OnExecute(params object[] values) {
        if (ProjectProvider.Current is not null) {
            if (SlideView is not null) {
                SlideView.Stage.CancelAdd();
                SlideView.Commit();
            }

            using (UndoManager.BeginUndoGrouping(Properties.Resources.SpellingCommandTransactionName)) {
                // A null values array counts as not coming from the ribbon; otherwise any
                // RibbonButton argument marks a ribbon invocation.
                bool fromRibbon = values is not null && values.Any(value => value is RibbonButton);
                try {
                    if (fromRibbon) {
                        Zaldaren.Windows.Forms.Forms.MainFormBase.Current.SetRibbonPopUpOpen( true );
                    }
                    ZaldarenApplication.SpellChecker.CheckDocument(ProjectProvider.Current);
                    // this is required because focus may be moved back to notes pane,
                    // and there is no other way to detect when the spell checker is done
                    // unless the check from the ribbon
                    Stage.ReFocusNotesPaneIfNeeded();
                }
                finally {
                    if (fromRibbon) {
                        Zaldaren.Windows.Forms.Forms.MainFormBase.Current.SetRibbonPopUpOpen(false);
                    }
                }
            }
        }
    }

    protected override void OnUpdate() {
        // The command is disabled without a project and in design-frame or master view, and F7
        // reaches it as well.
        Enabled = HasProject && View is not ViewType.DesignFrame and not Views.Master;
        Visible = true;
    }
}
