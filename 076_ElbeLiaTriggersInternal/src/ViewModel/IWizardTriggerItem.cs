/*
 * One part of a trigger as shown in the wizard, tagged with its TriggerComponent kind, legend
 * text, a render flag and its lines. The enum lists source, event, condition, action and target
 * components.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface IWizardTriggerItem
    {
        TriggerComponent ComponentType { get; }
        string LegendText { get; }
        bool ShouldRender { get; }
        IReadOnlyList<ILineItem> Lines { get; }
    }
    internal enum TriggerComponent
    {
        SourceObject,
        SourceObjectState,
          Event,
        Condition,
            Action,
              TargetObject,
              TargetObjectState
    }
}
