/*
 * Builds the view-model lines for a trigger fired by a key press, and shows its source as a single
 * key-press block.
 */
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class KeyPressedTriggerLines : TriggerLines
    {
        private ITriggerGroupKey groupKey;

        /// <summary>
        /// Computed once and then cached. With Source grouping, two triggers on the same key and
        /// the same source object get equal group keys; any other grouping uses the base class key.
        /// </summary>
        public override ITriggerGroupKey TriggerGroupKey => groupKey ?? (groupKey = Grouping != Grouping.Source
            ? base.TriggerGroupKey
            : new KeyPressedTriggerGroupKey(Trigger.OnKeyPressData, Trigger.SourceObjectGuid));

        public KeyPressedTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior) : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            return new IBlock[] { new SourceKeyPressBlock(Trigger, Grouping, ResolveUnit<KeyPressDataUnitFactory, Keys>()) };
        }
    }
}
