using System.Windows.Controls.Primitives;

namespace Zaldaren.Wpf.Controls
{
    /// <summary>
    /// On/off switch: a toggle button whose checked state is the switch's position.
    /// </summary>
    public class ToggleSwitch : ToggleButton
    {
    }
}
