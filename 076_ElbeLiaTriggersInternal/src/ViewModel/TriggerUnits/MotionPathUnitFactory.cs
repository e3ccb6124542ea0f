/*
 * Motion-path unit resolved in two steps. First it finds the shape named by MoveShapeGuid, then
 * the path on that shape whose GUID matches MotionPathGuid. The setter stores only the path GUID,
 * and null clears it to Guid.Empty.
 */
using Zaldaren.Design.Triggers;
using System;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class MotionPathUnitFactory : TriggerUnitFactory<IMotionPath>
    {
        protected override bool IsEventUnit => false;

        public MotionPathUnitFactory(TriggerUnit<IMotionPath>.Factory factory) : base(factory)
        {
        }

        protected override IMotionPath Getter(ITrigger trigger)
        {
            var shape = trigger.FindShape(trigger.MoveShapeGuid);
            // A missing move shape yields null without looking at any paths.
            if (shape == null) return null;

            // SingleOrDefault returns null when no path matches, and throws if more than one path
            // has the same GUID.
            return shape.MotionPaths.SingleOrDefault(motionPath => motionPath.Guid.Equals(trigger.MotionPathGuid));
        }

        protected override void Setter(IMotionPath value, ITrigger trigger)
        {
            trigger.MotionPathGuid = value != null ? value.Guid : Guid.Empty;
        }
    }
}
