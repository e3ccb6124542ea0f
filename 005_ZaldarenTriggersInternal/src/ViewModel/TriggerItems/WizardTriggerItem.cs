/*
 * Describes one component of a trigger shown in the wizard, pairing the trigger with the component
 * kind and giving the legend label for that kind from resources.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerItems
{
    internal sealed class WizardTriggerItem : IWizardTriggerItem, ILines
    {
        public TriggerComponent ComponentType { get; }

        public ITrigger Trigger { get; }

        /// <summary>
        /// Source and target state components both map to the same State label, so the legend alone
        /// does not tell them apart.
        /// </summary>
        public string LegendText
        {
            get
            {
                switch (ComponentType)
                {
                    case TriggerComponent.SourceObject:
                        return Resources.Object;
                    case TriggerComponent.SourceObjectState:
                        return Resources.State;
                    case TriggerComponent.Event:
                        return Resources.Event;
                    case TriggerComponent.Condition:
                        return Resources.Condition;
                    case TriggerComponent.Action:
                        return Resources.Action;
                    case TriggerComponent.TargetObject:
                        return Resources.Target;
                    case TriggerComponent.TargetObjectState:
                        return Resources.State;
                    default:
                        // Any component kind not listed above throws instead of returning a label.
                        throw new ArgumentOutOfRangeException(nameof(TriggerComponent), ComponentType, null);
                }
            }
        }

        /// <summary>
        /// Always true for wizard items.
        /// </summary>
        public bool ShouldRender => true;

        public IReadOnlyList<ILineItem> Lines { get; }

        public WizardTriggerItem(ITrigger trigger, TriggerComponent componentType)
        {
            Trigger = trigger;
            ComponentType = componentType;
        }
    }
}
