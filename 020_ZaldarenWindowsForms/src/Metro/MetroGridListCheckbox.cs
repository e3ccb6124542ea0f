/*
 * Check box for grid list cells that never draws the keyboard focus rectangle.
 */
namespace Zaldaren.Windows.Forms.Metro;

internal sealed class MetroGridListCheckbox : MetroCheckBox
{
    protected override bool ShowFocusCues => false;
}
