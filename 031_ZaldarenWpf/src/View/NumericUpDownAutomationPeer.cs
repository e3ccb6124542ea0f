/*
 * Exposes a NumericUpDown to UI Automation as a spinner with the RangeValue pattern, so assistive
 * tools can read its bounds and value and set a new one. The getters read straight through to the
 * owner, and SetValue checks its input before writing back.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Zaldaren.Wpf.View
{
    internal sealed class NumericUpDownAutomationPeer : FrameworkElementAutomationPeer, IRangeValueProvider
    {
        private readonly NumericUpDown owner;

        public NumericUpDownAutomationPeer(NumericUpDown owner) : base(owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Read-only exactly when the element is disabled, the same condition that makes SetValue
        /// throw.
        /// </summary>
        public bool IsReadOnly => !IsEnabled();

        public double Maximum => owner.Maximum;

        public double Minimum => owner.Minimum;

        public double SmallChange => owner.Change;

        public double LargeChange => owner.Change;

        public double Value => owner.Value;

        public void SetValue(double value)
        {
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            // Rejects NaN, infinities and anything outside the inclusive range; with Minimum 0 and
            // Maximum 10, 10 is accepted and 10.5 throws.
            if (double.IsNaN(value) || double.IsInfinity(value) || value < owner.Minimum || value > owner.Maximum)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            owner.Value = value;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Spinner;
        }

        protected override string GetClassNameCore()
        {
            return nameof(NumericUpDown);
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Returning the peer itself hands clients the IRangeValueProvider members above.
            if (patternInterface == PatternInterface.RangeValue)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }
    }
}
