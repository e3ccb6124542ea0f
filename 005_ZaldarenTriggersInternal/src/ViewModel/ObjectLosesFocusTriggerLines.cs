/*
 * Builds the source-side blocks for an object-loses-focus trigger. The constructor only passes its
 * dependencies to TriggerLines, and CreateSource returns a single shape block for the trigger's
 * one source object.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;
using JetBrains.Annotations;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectLosesFocusTriggerLines : TriggerLines
    {
        public ObjectLosesFocusTriggerLines(
            [NotNull]ITriggerParser triggerParser, 
            [NotNull]ITrigger trigger, 
            [NotNull]Grouping grouping, 
            [NotNull]IResolver resolver,
			[NotNull]ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        /// <summary>
        /// The text argument is unused. Single() throws unless the description lists exactly one
        /// source object.
        /// </summary>
        protected override IEnumerable<IBlock> CreateSource(string text)
            => new[] { new SourceShapeBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping,
                ResolveUnit<SourceObjectGuidUnitFactory, System.Guid>()) };
    }
}
