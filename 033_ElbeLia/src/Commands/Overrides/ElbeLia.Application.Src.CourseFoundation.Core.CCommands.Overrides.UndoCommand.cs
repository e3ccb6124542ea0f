/*
 * Wraps the framework undo so the form view is told before and after each undo, passing false, and
 * does nothing while TranslationUndoGate.HoldsUndo reports true.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Forms.FormView;
using ElbeLia.Localization;

namespace ElbeLia.Commands.Overrides;

public sealed class UndoCommand : Zaldaren.Design.Commands.UndoCommand
{
    protected override void OnExecute(params object[] values)
    {
        if (TranslationUndoGate.HoldsUndo())
        {
            return;
        }

        FormView.Instance?.NotifyBeforeUndoRedo(false);
        base.OnExecute(values);
        FormView.Instance?.NotifyUndoRedo(false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Runs after the base update, which may have enabled the command.
        if (Enabled && TranslationUndoGate.HoldsUndo())
        {
            Enabled = false;
            Refresh();
        }
    }
}
