/*
 * Turns a trigger fired by a key press into display lines, with a source block built around the
 * trigger's key data. Grouping uses a key made from the pressed-key data and the source object's
 * Guid, so triggers share a group only when both match.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Resources;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren.Windows.Forms;
using Serilog;
using ITrigger = Zaldaren.Design.Triggers.ITrigger;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class KeyPressedTriggerLines : TriggerLines
    {
        public KeyPressedTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser,
            IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
        {
        }

        private ITriggerGroupKey groupKey;

        /// <summary>
        /// Built on each access, so grouping always sees the current key and source object.
        /// </summary>
        public override ITriggerGroupKey TriggerGroupKey
            => groupKey = new KeyPressedTriggerGroupKey(Trigger.OnKeyPressData, Trigger.SourceObjectGuid);

        /// <summary>
        /// The source line is a single block whose value is edited through a unit resolved for
        /// System.Windows.Forms.Keys values.
        /// </summary>
        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text) =>
            new[]
            {
                new SourceKeyPressBlock(trigger, ResolveUnit<KeyPressDataUnitFactory, System.Windows.Forms.Keys>()),
            };
    }
}
