/*
 * Wraps the framework redo so the form view is told before and after each redo, passing true, and
 * does nothing while TranslationUndoGate.HoldsRedo reports true.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Forms.FormView;
using ElbeLia.Localization;

namespace ElbeLia.Commands.Overrides;

public sealed class RedoCommand : Zaldaren.Design.Commands.RedoCommand
{
    protected override void OnExecute(params object[] values)
    {
        if (TranslationUndoGate.HoldsRedo())
        {
            return;
        }

        FormView.Instance?.NotifyBeforeUndoRedo(true);
        base.OnExecute(values);
        FormView.Instance?.NotifyUndoRedo(true);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // This check runs after the base update, which may have just set Enabled to true.
        if (Enabled && TranslationUndoGate.HoldsRedo())
        {
            Enabled = false;
            Refresh();
        }
    }
}
