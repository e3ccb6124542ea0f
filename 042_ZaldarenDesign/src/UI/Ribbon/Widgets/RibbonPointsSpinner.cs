using System.Drawing;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonPointsSpinner class.
    /// </summary>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonSpinner" />
    public sealed class RibbonPointsSpinner : RibbonSpinner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonPointsSpinner"/> class.
        /// </summary>
        public RibbonPointsSpinner()
        {
            this.SpinButtonEx.Size = new Size(76, 22);
            // No decimal places, so only whole numbers are allowed.
            this.SpinButtonEx.DecimalPlaces = 0;
            this.SpinButtonEx.Minimum = 0;
            this.SpinButtonEx.Maximum = 10000;
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// When overridden in a derived class, raises the ValueChanged event.
        /// </summary>
        protected override void OnValueChanged()
        {
            // Adds no behaviour. Value changes only reach the base handlers.
            base.OnValueChanged();
        }
    }
}
