/*
 * Unit for the shape that a move action acts on. The getter resolves MoveShapeGuid through
 * trigger.FindShape. The setter stores the shape's GUID and, when the shape has motion paths,
 * passes its first path to the motion-path unit.
 */
using System;
using System.Linq;
using Autofac;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class MoveShapeUnitFactory : TriggerUnitFactory<IShape>
    {
        private readonly MotionPathUnitFactory motionPathUnitFactory;

        protected override bool IsEventUnit => false;

        public MoveShapeUnitFactory(TriggerUnit<IShape>.Factory factory, MotionPathUnitFactory motionPathUnitFactory) : base(factory)
        {
            this.motionPathUnitFactory = motionPathUnitFactory;
        }

        protected override IShape Getter(ITrigger trigger) => trigger.FindShape(trigger.MoveShapeGuid);

        protected override void Setter(IShape value, ITrigger trigger)
        {
            trigger.MoveShapeGuid = value != null ? value.Guid : Guid.Empty;

            // Null clears the GUID and stops here, so the motion-path unit is left unchanged.
            if (value == null) return;

            if (value.MotionPaths.Any())
            {
                // Goes through SetIfDefault, so an existing path choice is not replaced. The shape
                // GUID must be stored first because the motion-path getter looks up that shape.
                motionPathUnitFactory.Ungrouped.SetIfDefault(trigger, value.MotionPaths.First());
            }
        }
    }
}
