/*
 * Radio button for grid list cells that never draws the keyboard focus rectangle.
 */
namespace Zaldaren.Windows.Forms.Metro;

internal sealed class MetroGridListRadioButton : MetroRadioButton
{
    protected override bool ShowFocusCues => false;
}
