/*
 * Combo box item with a read-only validity flag, true unless stated, which SlideNumbersComboBox
 * uses to choose error-style painting.
 */
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.SlideNumbers;

internal sealed class SlideNumbersComboBoxItem(string text, bool isGroup, object? obj = null, bool isValid = true) : MetroComboBoxItem(obj, text, isGroup)
{
    public bool IsValid { get; } = isValid;
}
