/*
 * Shows the slide-numbers form so the user can pick a variable, then inserts it through the base
 * execute. The chosen guid is used instead of the mode-based one.
 */
#nullable disable

using System;
using System.Reactive.Disposables;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Forms.SlideNumbers;

namespace ElbeLia.Commands.SlideNumberCommands;

internal sealed class RibbonInsertSlideNumberDialogCommand : RibbonInsertSlideNumberCommand
{
    private Guid variableGuid = Guid.Empty;

    public override string Text => Zaldaren.Resources.Properties.Resources.MoreDotDotDot;

    public override string ToolTipTitle => ElbeLia.Properties.Resources.SlideNumberDialogToolTip;

    protected override Guid VariableGuid => variableGuid;

    public RibbonInsertSlideNumberDialogCommand()
    {
        Image = null;
    }

    protected override void OnExecute(params object[] values)
    {
        // Cleared first so that a cancelled dialog leaves no earlier choice in place.
        variableGuid = Guid.Empty;

        var inplaceEditor = EditingText ? SlideView.InplaceEditor : null;

        inplaceEditor?.BeginEdit();

        // Any in-place edit begun above ends when the method exits, whether the dialog was
        // cancelled or the insertion ran.
        using var endEdit = Disposable.Create(() => inplaceEditor?.EndEdit());

        // The form starts from the currently selected variable and writes the choice back through
        // ref.
        Guid newGuid = FormatterContext.VariableGuid;

        if (!SlideNumbersForm.Show(ref newGuid))
        {
            return;
        }

        variableGuid = newGuid;

        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        Enabled = true;
    }
}
