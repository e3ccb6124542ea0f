/*
 * Ribbon button for the triggers of the editor's selected marker. If the marker has triggers, it
 * switches them all on or off together; if it has none, it launches the trigger wizard to create
 * one. OnUpdate shows the button checked while any trigger is enabled, and both paths end by
 * raising a trigger-changed notification.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Linq;

using Autofac;

using global::Zaldaren.Configuration;
using global::Zaldaren.Design.Commands;
using global::Zaldaren.Design.ThreeSixtyDegreeMedia;
using global::Zaldaren.Design.Triggers;
using global::Zaldaren.Resources;
using global::ElbeLia.Properties;

internal sealed class RibbonThreeSixtyDegreeMediaMarkerTriggerCommand : BaseCommand
{
    public override string Text => Resources.ThreeSixtyDegreeMediaMarkerTrigger;

    /// <summary>
    /// A null anywhere in the chain makes the comparison false, so with no editor, no marker or no
    /// triggers the add tooltip is shown.
    /// </summary>
    public override string ToolTipTitle =>
        SlideView?.ThreeSixtyDegreeMediaEditor?.SelectedMarker?.Triggers?.Count > 0
            ? Resources.ThreeSixtyDegreeMediaMarkerTriggerEnableDisableTooltip
            : Resources.ThreeSixtyDegreeMediaMarkerTriggerAddTooltip;

    public RibbonThreeSixtyDegreeMediaMarkerTriggerCommand()
    {
        Events = ProjectEvent.HistoryChanged | ProjectEvent.ViewChanged | ProjectEvent.HistoryChanged | ProjectEvent.TriggerChanged;
        Image = StockResources.GetSharedImage(StockImages._16x16_Triggers);
        QuickAccessKey = "T";
    }

    protected override void OnExecute(params object[] values)
    {
        // The chain is read here without null checks; OnUpdate enables the command only when
        // CommandConditions.IsMarkerSelected holds.
        var triggerCollection = SlideView.ThreeSixtyDegreeMediaEditor.SelectedMarker.Triggers;

        if (triggerCollection.Count > 0)
        {
            // All-or-nothing toggle: if any trigger is enabled, every trigger is disabled,
            // otherwise all are enabled. For example, three triggers with one enabled give
            // enableAll false, and all three end up off.
            var enableAll = !triggerCollection.Any(trigger => trigger.Data.Enabled);

            foreach (var trigger in triggerCollection)
            {
                trigger.Data.Enabled = enableAll;
                trigger.Change();
            }
        }
        else
        {
            // With no triggers yet, the wizard launcher is resolved from the Autofac container and
            // asked to start creating one.
            ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchCreate();
        }

        // Raised on both branches, after the loop or after the wizard call returns.
        Command.NotifyTriggerChanged();
    }

    protected override void OnUpdate()
    {
        var triggerCollection = SlideView?.ThreeSixtyDegreeMediaEditor?.SelectedMarker?.Triggers;

        // Checked mirrors whether any trigger is on; a missing editor, marker or collection leaves
        // it unchecked.
        Checked = triggerCollection?.Any(trigger => trigger.Data.Enabled) ?? false;

        Enabled = CommandConditions.AreDefaultCommandsEnabled && CommandConditions.IsMarkerSelected;
    }
}
