/*
 * Builds the label for a block that refers to several source shapes. It picks the first case that
 * applies: the unassigned text, the name of a lone selected shape, a plural description that all
 * selected shapes share, or a fallback text.
 */
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using System.Collections.Generic;
using Properties = Zaldaren.Design.Properties.Resources;

internal class SourceMultipleShapeBlock : MultipleShapeBlock
{
    public override string DisplayText
    {
        get
        {
            if (!IsAssigned)
            {
                return Properties.Unassigned;
            }
            
            if (SelectedShapes.Count() == 1)
            {
                return SelectedShapes.Single().DisplayName;
            }

            // Three selected shapes that all report the same plural description show that text. If
            // even one shape reports a different description, the label falls through to the
            // fallback.
            if (SelectedShapes.Select(shape => shape.PluralTriggerDescription).Distinct().Count() == 1)
            {
                return SelectedShapes.First().PluralTriggerDescription;
            }

            return Properties.TheObjects;
        }
    }

    public SourceMultipleShapeBlock(ITrigger trigger, ITriggerUnit<IEnumerable<Guid>> triggerUnit) : base(trigger, triggerUnit)
    {
    }
}
