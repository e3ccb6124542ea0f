/*
 * Metro combo box for the triggers manager with 22-pixel items and an arrow top offset of 13. The
 * parameterless constructor takes its colors from MetroTheme.ColorTable.
 */
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
    internal sealed class TriggersManagerComboBox : MetroComboBox
    {
        private const int TriggersManagerItemHeight = 22;
        private const int TriggersManagerArrowTopOffset = 13;

        public TriggersManagerComboBox(IComboBoxColors comboBoxColors)
            : base(comboBoxColors)
        {
            ItemHeight = TriggersManagerItemHeight;
            ArrowTopOffset = TriggersManagerArrowTopOffset;
        }

        public TriggersManagerComboBox() : this(MetroTheme.ColorTable)
        {
        }
    }
}
