/*
 * Exposes the integer RandomMin as a double. The setter truncates toward zero, so 2.9 becomes 2
 * and -0.5 becomes 0.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class RandomMinUnitFactory : TriggerUnitFactory<double>
    {
        protected override bool IsEventUnit => false;

        public RandomMinUnitFactory(TriggerUnit<double>.Factory factory) : base(factory)
        {
        }

        protected override double Getter(ITrigger trigger) => trigger.RandomMin;

        protected override void Setter(double value, ITrigger trigger) => trigger.RandomMin = (int)value;
    }
}
