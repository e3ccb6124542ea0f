using System;
using System.Reflection;
using System.Windows.Forms;
using static System.Windows.Forms.AutoSizeMode;
using static System.Windows.Forms.ControlStyles;

namespace Zaldaren.Drawing;

internal static class ControlBoundsOwnership
{
    /// <summary>
    /// The returned flags are the bounds that layout code may set. Any dimension that the control
    /// sizes itself is cleared from the flags.
    /// </summary>
    public static BoundsSpecified GetOwnedBounds(Control control)
    {
        var expectedValue = BoundsSpecified.All;

        // An auto-sized control owns both width and height. No later check can give either
        // dimension back.
        if (IsSizedToContent(control))
        {
            //// If the control is sized automatically, it manages height and width: 
            //// https://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/Control.cs,23200e96cfce1d21
            return expectedValue & ~(BoundsSpecified.Size);
        }

        // A TrackBar that is vertical and auto-sized fixes its own width.
        if (HasStyle(control, FixedWidth) || HasAutoSizedThickness(control, Orientation.Vertical)) //// Not explicitly documented
        {
            //// If the control is fixed width, it manages width: 
            //// https://docs.microsoft.com/dotnet/api/system.windows.forms.controlstyles#System_Windows_Forms_ControlStyles_FixedWidth
            //// ... so the programer should not change it
            expectedValue &= ~(BoundsSpecified.Width);
        }

        // A horizontal auto-sized TrackBar fixes its own height. A ComboBox fixes its height
        // unless its style is Simple.
        if (HasStyle(control, FixedHeight) || HasAutoSizedThickness(control, Orientation.Horizontal))
            expectedValue &= ~(BoundsSpecified.Height);
        else
        {
            if (control is ComboBox cb && cb.DropDownStyle != ComboBoxStyle.Simple)
                expectedValue &= ~(BoundsSpecified.Height);
            //// ... if the dropdown style is not Simple ...
        }
        //// https://docs.microsoft.com/dotnet/api/system.windows.forms.controlstyles#System_Windows_Forms_ControlStyles_FixedHeight

        return expectedValue;
    }

    private static bool IsSizedToContent(Control control)
    {
        // AutoSize alone is not enough. The control type and its AutoSizeMode then decide whether
        // the control really sizes itself.
        bool result = control.AutoSize; //// It' sized
        if (result)
        {
            result = control switch
            { //// Dependent on the auto-size mode:
                Label or ToolStrip => true, //// https://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/ToolStrip.cs,fe06c46884508fac: Returns true
                Button btn => btn.AutoSizeMode == GrowAndShrink, //// https://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/Button.cs,37ad3daf69a6bfe2: Returns the value
                CheckBox or RadioButton => true, //// https://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/ButtonBase.cs,47c4d46bc320fb7b: Returns true
                Panel panel => panel.AutoSizeMode == GrowAndShrink, //// https://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/Panel.cs,29a36089dd9caaa6: Returns the value
                GroupBox groupBox => groupBox.AutoSizeMode == GrowAndShrink,
                UserControl userControl => userControl.AutoSizeMode == GrowAndShrink, //// https://docs.microsoft.com/dotnet/api/system.windows.forms.usercontrol.autosizemode: Uses GrowAndShrink
                Form form => form.AutoSizeMode == GrowAndShrink, //// https://referencesource.microsoft.com/#System.Windows.Forms/winforms/Managed/System/WinForms/Form.cs,4a55a0391fe9ba26: Returns the value
                _ => false
            };
        }
        return result;
    }

    private static bool HasAutoSizedThickness(Control control, Orientation orientation) => control is TrackBar bar && bar.AutoSize && bar.Orientation == orientation;

    /// <summary>
    /// The method is a non-public instance method on Control. It is bound as an open delegate, so
    /// the first parameter is the control to call it on.
    /// </summary>
    private static T CreateControlMethod<T>(string name) where T : Delegate
    {
        //// Start with a MethodInfo...
        MethodInfo methodInfo = typeof(Control)
            .GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
        //// ... and bind it as an open instance delegate
        return (T)Delegate.CreateDelegate(typeof(T), methodInfo, true);
    }

    /// <summary>
    /// The delegate is built once, on first use of the class. Each style check after that avoids
    /// reflection.
    /// </summary>
    private static readonly Func<Control, ControlStyles, bool>
        HasStyle = CreateControlMethod<Func<Control, ControlStyles, bool>>("GetStyle");
}
