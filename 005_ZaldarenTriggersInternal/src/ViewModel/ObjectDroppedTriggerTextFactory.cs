/*
 * Gives the shared multi-shape text factory its wording for drop triggers. The number of drop
 * object GUIDs on the trigger selects the single, two or many shape sentence and the single or
 * multiple event text.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectDroppedTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
    {
        protected override string SingleShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectDroppedSingle;
            }
        }

        protected override string TwoShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectDroppedTwo;
            }
        }

        protected override string ManyShapeText
        {
            get
            {
                return Design.Properties.Resources.ObjectDroppedMany;
            }
        }

        protected override string SingleEventText
        {
            get
            {
                return Properties.WizardResources.DropSingleObjectEvent;
            }
        }

        protected override string MultipleEventText
        {
            get
            {
                return Properties.WizardResources.DropMultipleObjectEvent;
            }
        }

        /// <summary>
        /// Every wording choice in the base is driven by this list's count. For example, two GUIDs
        /// give ObjectDroppedTwo and DropMultipleObjectEvent, while an empty list falls into the
        /// single case with ObjectDroppedSingle.
        /// </summary>
        protected override IList<Guid> GetTargetGuids(ITrigger trigger)
        {
            return trigger.DropObjectGuids;
        }
    }
}
