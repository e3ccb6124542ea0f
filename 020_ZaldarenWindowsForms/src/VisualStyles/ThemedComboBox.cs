/*
 * Combo box parts: don't-care, root, then drop-down button states from normal (2) to disabled (5).
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum ThemedComboBox
    {
        ComboBoxDontCare = 0,
        ComboBoxRoot = 1,
        DropDownButtonNormal = 2,
        DropDownButtonHot = 3,
        DropDownButtonPressed = 4,
        DropDownButtonDisabled = 5,        
    }
}
