/*
 * Exposes the integer RandomMax as a double. The setter truncates toward zero, so 4.7 becomes 4
 * and -1.5 becomes -1.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class RandomMaxUnitFactory : TriggerUnitFactory<double>
    {
        protected override bool IsEventUnit => false;

        public RandomMaxUnitFactory(TriggerUnit<double>.Factory factory) : base(factory)
        {
        }

        protected override double Getter(ITrigger trigger) => trigger.RandomMax;

        protected override void Setter(double value, ITrigger trigger) => trigger.RandomMax = (int)value;
    }
}
