/*
 * Narrows the numeric editor to whole numbers from 0 up to int.MaxValue in steps of 1 by
 * overriding the base limits; reading and writing the value is unchanged.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class AssignmentValueNumericRandomBlock : AssignmentValueNumericBlock
    {
        public override int DecimalPlaces { get { return 0; } }
        public override double Increment { get { return 1; } }
        public override double Minimum { get { return 0; } }
        public override double Maximum { get { return int.MaxValue; } }

        public AssignmentValueNumericRandomBlock(ITrigger trigger, ITriggerUnit<double> triggerUnit) : base(trigger, triggerUnit)
        {
        }
    }
}
