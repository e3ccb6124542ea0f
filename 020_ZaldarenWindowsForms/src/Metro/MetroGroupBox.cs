/*
 * Public group box type that adds nothing to the standard Windows Forms GroupBox.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroGroupBox : System.Windows.Forms.GroupBox
{
    public MetroGroupBox()
    {
    }
}
