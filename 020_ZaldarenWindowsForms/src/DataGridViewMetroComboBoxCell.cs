using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// A grid cell that picks its value from a drop-down list (its DataSource), drawn flat as the
/// program's other combo boxes.
/// </summary>
public class DataGridViewMetroComboBoxCell : DataGridViewComboBoxCell
{
    public DataGridViewMetroComboBoxCell()
    {
        FlatStyle = FlatStyle.Flat;
        DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
    }
}
