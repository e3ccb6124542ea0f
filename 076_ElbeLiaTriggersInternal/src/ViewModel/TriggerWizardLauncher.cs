/*
 * Opens trigger wizard dialogs, getting a fresh ITriggerWizardView from the factory on each launch
 * and passing the main form or a given parent window as owner. Editing depends on the current
 * selection: when the selected trigger's legacy trigger has a custom editor, that editor runs
 * inside a trigger group manager update scope instead of the wizard. Hyperlink and player frame
 * link launches return the view's bool result.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Model.Text;
using Forms = Zaldaren.Windows.Forms.Forms;
using ITriggerProvider = Zaldaren.Design.Triggers.ITriggerProvider;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerWizardLauncher : ITriggerWizardLauncher {
    private readonly ISelection selection;
    private readonly ITriggerGroupManager triggerGroupManager;
    private readonly ITriggerWrapperFactory triggerWrapperFactory;
    private readonly Func<ITriggerWizardView> triggerWizardViewFactory;

    /// <summary>
    /// False when there is no selection or no legacy trigger, since the null-conditional chain
    /// yields null and null == true is false.
    /// </summary>
    private bool UseCustomEditor => SelectedTrigger?.LegacyTrigger?.HasCustomEditor == true;

    private ITrigger SelectedTrigger => selection.CurrentTrigger;

    public TriggerWizardLauncher(ISelection selection, ITriggerGroupManager triggerGroupManager, ITriggerWrapperFactory triggerWrapperFactory, Func<ITriggerWizardView> triggerWizardViewFactory) {
        this.selection = selection;
        this.triggerGroupManager = triggerGroupManager;
        this.triggerWrapperFactory = triggerWrapperFactory;
        this.triggerWizardViewFactory = triggerWizardViewFactory;
    }

    public void LaunchCreate() => triggerWizardViewFactory().CreateNew(Zaldaren.Windows.Forms.Forms.MainFormBase.Current);

    public void LaunchEdit() {
        LaunchEdit(null);
    }

    public void LaunchEdit(ITriggerBase trigger) {
        // The custom-editor check uses the selected trigger even when an explicit trigger is
        // passed in.
        if (UseCustomEditor) {
            LaunchCustomEditor();
            return;
        }

        // An explicit trigger is wrapped with a lambda returning null and null for the other
        // arguments; without one, the current selection is edited.
        var current = trigger is null ? SelectedTrigger : triggerWrapperFactory.Create(trigger, _ => null, null, null, null);
        triggerWizardViewFactory().Edit(current, Zaldaren.Windows.Forms.Forms.MainFormBase.Current);
    }

    public bool LaunchHyperlink(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, IHyperlink hyperlink)
        => triggerWizardViewFactory().EditHyperlink(triggerProvider, hyperlinkTrigger, hyperlink, Zaldaren.Windows.Forms.Forms.MainFormBase.Current);

    public bool LaunchCreatePlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData) =>
        triggerWizardViewFactory().CreateNewPlayerFrameLink(parentWindow, playerFrameLink, playerData);

    public bool LaunchEditPlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData) =>
        triggerWizardViewFactory().EditPlayerFrameLink(parentWindow, playerFrameLink, playerData);

    private void LaunchCustomEditor() {
        // The using block disposes the BeginUpdate handle after Edit returns or throws, ending the
        // update scope.
        using (triggerGroupManager.BeginUpdate())
            SelectedTrigger.WrapperOwner.Edit();
    }
}
