/*
 * Edit control parts: don't-care 0, root 1, text states 2 to 8, and caret 9.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public enum ThemedEdit
    {
        EditDontCare = 0,
        EditRoot = 1,
        EditTextNormal = 2,
        EditTextHot = 3,
        EditTextSelected = 4,
        EditTextDisabled = 5,
        EditTextFocused = 6,
        EditTextReadOnly = 7,
        EditTextAssist = 8,
        EditCaret = 9,
    }
}
