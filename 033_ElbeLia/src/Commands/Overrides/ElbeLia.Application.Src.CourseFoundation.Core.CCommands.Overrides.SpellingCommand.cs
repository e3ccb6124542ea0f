/*
 * Commits form-view controls before running the framework spell check, then calls UpdateControls
 * with true afterwards.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Forms.FormView;

namespace ElbeLia.Commands.Overrides;

internal sealed class SpellingCommand : Zaldaren.Design.Commands.SpellingCommand
{
    protected override void OnExecute(params object[] values)
    {
        FormView.Instance.CommitControls();
        base.OnExecute(values);
        FormView.Instance.UpdateControls(true);
    }
}
