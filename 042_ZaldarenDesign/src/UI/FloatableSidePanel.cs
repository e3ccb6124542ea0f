/*
 * Persists a side panel's floating flag, position and size in the environment settings under keys
 * built from FloatingStateSetting plus a suffix, and reads them back or resets them to defaults.
 */
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Design.UI
{
    public class FloatableSidePanel : SidePanelBase
    {

        /// <summary>
        /// Stores the location as given, while LoadFloatingState subtracts the saved MainFormX and
        /// MainFormY from it, so a panel saved at X 500 with MainFormX 100 loads at X 400.
        /// </summary>
        public override void SaveFloatingState(FloatingState state)
        {
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "IsFloating", state.IsFloating);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "X", state.Location.X);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "Y", state.Location.Y);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "Width", state.Size.Width);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "Height", state.Size.Height);
        }

        public override FloatingState LoadFloatingState()
        {
            FloatingState state = new FloatingState();
            // Each value falls back to false or 0 when absent, so a panel never saved loads as not
            // floating, with zero size, at the negated main form offset.
            state.IsFloating = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<bool>(FloatingStateSetting + "IsFloating", false);
            state.Location.X = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(FloatingStateSetting + "X", 0) - Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("MainFormX", 0);
            state.Location.Y = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(FloatingStateSetting + "Y", 0) - Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>("MainFormY", 0);
            state.Size.Width = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(FloatingStateSetting + "Width", 0);
            state.Size.Height = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(FloatingStateSetting + "Height", 0);
            return state;
        }

        public override void ResetFloatingState()
        {
            // The base reset runs first, then every stored key is overwritten with its default.
            base.ResetFloatingState();
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "IsFloating", false);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "X", 0);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "Y", 0);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "Width", 0);
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(FloatingStateSetting + "Height", 0);
        }

        /// <summary>
        /// Key prefix for the settings, overridden by a subclass to keep its state apart; the null
        /// default concatenates as empty, giving bare keys such as IsFloating shared by every panel
        /// that does not override it.
        /// </summary>
        public virtual string FloatingStateSetting
        {
            get { return null; }
        }

    }
}
