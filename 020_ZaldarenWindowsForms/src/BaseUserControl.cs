using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the toolkit's user controls: painted double-buffered, scaled by font.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        public BaseUserControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
