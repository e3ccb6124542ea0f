using System.Windows.Forms;

namespace Zaldaren.Accessibility;

/// <summary>
/// Gives forms and controls the names that screen readers announce.
/// </summary>
public static class AccessibilityHelper
{
    /// <summary>
    /// Names the control after its text where it has no accessible name yet; a form passes this
    /// on to its child controls.
    /// </summary>
    public static void SetAccessibleName(this Control control)
    {
        if (string.IsNullOrEmpty(control.AccessibleName) && !string.IsNullOrEmpty(control.Text))
            control.AccessibleName = control.Text;

        if (control is Form)
        {
            foreach (Control child in control.Controls)
                SetAccessibleName(child);
        }
        else
        {
            foreach (Control child in control.Controls)
            {
                if (child is not Form)
                    SetAccessibleName(child);
            }
        }
    }
}
