/*
 * Event unit for the key combination of a key-press trigger, using the Windows Forms Keys flags
 * enum for both reading and writing.
 */
using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class KeyPressDataUnitFactory : TriggerUnitFactory<Keys>
    {
        protected override bool IsEventUnit => true;
    
        public KeyPressDataUnitFactory(TriggerUnit<Keys>.Factory factory) : base(factory)
        {
        }

        protected override Keys Getter(ITrigger trigger) => trigger.OnKeyPressData;

        /// <summary>
        /// A value whose text form from MetroHotKey.KeysToString is null, empty or whitespace is
        /// ignored, and the previously stored keys stay in place.
        /// </summary>
        protected override void Setter(Keys value, ITrigger trigger)
        {
            // Do not set unless keys are valid
            if (string.IsNullOrWhiteSpace(MetroHotKey.KeysToString(value))) return;

            trigger.OnKeyPressData = value;
        }
    }
}
