/*
 * Multiple-shape block whose label sums up the selected shapes with the most specific wording that
 * fits all of them.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class SourceMultipleShapeBlock : MultipleShapeBlock
    {
        public override string DisplayText
        {
            get
            {
                if (!this.IsAssigned)
                {
                    return Resources.Unassigned;
                }

                // A single shape is shown by its own name.
                if (this.SelectedShapes.Count() == 1)
                {
                    return this.SelectedShapes.Single().DisplayName;
                }

                // If every selected shape has the same plural description, that description is
                // used; for example two shapes with the same PluralTriggerDescription show it,
                // while mixed ones fall back to TheObjects.
                if (this.SelectedShapes.Select(shape => shape.PluralTriggerDescription).Distinct().Count() == 1)
                {
                    return this.SelectedShapes.First().PluralTriggerDescription;
                }

                return Resources.TheObjects;
            }
        }

        public SourceMultipleShapeBlock(ITrigger trigger, ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> triggerUnit) : base(trigger, triggerUnit)
        {
        }
    }
}
