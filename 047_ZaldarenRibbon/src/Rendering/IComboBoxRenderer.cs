using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Rendering;

/// <summary>
/// Draws a flat combo box (a Windows combo box shown in the ribbon style).
/// </summary>
public interface IComboBoxRenderer
{
    void DrawComboBox(Control comboBox, Graphics graphics, Rectangle bounds, DrawState state, bool rightToLeft, Color backColor);
}
