/*
 * Label whose text colour switches between the theme's table text colour and selected table text
 * colour whenever FormatControl reports selection.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    public class MetroSelectionLabel : MetroLabel, ISelectionFormattingConsumer
    {
        public MetroSelectionLabel()
        {
            ForeColor = MetroTheme.ColorTable.TableTextColor;
        }

        public void FormatControl(bool selected)
        {
            ForeColor = selected 
                ? MetroTheme.ColorTable.TableSelectedTextColor
                : MetroTheme.ColorTable.TableTextColor;
        }
    }
}
