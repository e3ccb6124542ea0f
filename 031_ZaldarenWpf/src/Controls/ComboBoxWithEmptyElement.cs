using System.Reflection;
using System.Windows.Controls;

namespace Zaldaren.Wpf.Controls
{
    /// <summary>
    /// An editable combo box whose highlighted entry can be let go, so the arrow keys start again
    /// from the top after the typed filter text changed the list.
    /// </summary>
    public class ComboBoxWithEmptyElement : ComboBox
    {
        private static readonly PropertyInfo HighlightedInfoProperty =
            typeof(ComboBox).GetProperty("HighlightedInfo", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// WPF keeps the highlighted entry in a non-public property that nothing public clears.
        /// </summary>
        public void InexplicablyRequiredReflectionToClearSelectionSoKeyboardNavWorks() =>
            HighlightedInfoProperty?.SetValue(this, null);
    }
}
