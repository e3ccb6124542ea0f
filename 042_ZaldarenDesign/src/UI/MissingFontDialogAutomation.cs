/*
 * Lets UI-thread callers read or advance a visible, enabled missing-font dialog; each public
 * method looks it up afresh and returns whether one was found.
 */
using System.Linq;

namespace Zaldaren.Design.UI
{
    public static class MissingFontDialogAutomation
    {
        public static bool TryGetSnapshot(out string title, out System.Collections.Generic.IReadOnlyList<string> fontNames)
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            MissingFontDialog? dialog = FindDialog();
            title = dialog?.Text ?? string.Empty;
            // With no dialog, callers still get an empty title and list rather than null.
            fontNames = dialog?.GetMissingFontNames() ?? [];
            return dialog is not null;
        }

        public static bool ContinueOpening()
        {
            ThreadHelper.ThrowIfNotOnUIThread();

            MissingFontDialog? dialog = FindDialog();
            if (dialog is null)
            {
                return false;
            }

            dialog.ContinueOpening();
            return true;
        }

        private static MissingFontDialog? FindDialog()
        {
            // The last matching open form wins; hidden or disabled dialogs are skipped, giving
            // null.
            return System.Windows.Forms.Application.OpenForms.OfType<MissingFontDialog>()
                .LastOrDefault(dialog => dialog.Visible && dialog.Enabled);
        }
    }
}
