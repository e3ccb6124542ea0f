/*
 * Sets the ribbon's pop-up-open flag on a main form, and does nothing when the form or its ribbon
 * is null.
 */
namespace Zaldaren.Windows.Forms.Forms;

public static class MainFormBaseExtensions
{
    public static void SetRibbonPopUpOpen(this MainFormBase mainFormBase, bool popUpOpenValue)
    {
        if (mainFormBase is null || mainFormBase.Ribbon is null)
            return;
        mainFormBase.Ribbon.PopUpOpen = popUpOpenValue;
    }
}
