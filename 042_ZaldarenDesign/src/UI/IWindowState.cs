/*
 * Window placement: a write-only start position, readable and writable desktop bounds, and an
 * identifier.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

public interface IWindowState
{
    FormStartPosition StartPosition { set; }
    Rectangle DesktopBounds { get; set; }
    string Identifier { get; }
}
