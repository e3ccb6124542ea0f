/*
 * Centers a borderless, topmost form with no control box on the screen under the mouse cursor when
 * it is constructed; the designer part supplies its label and layout.
 */
using Zaldaren.Dialogs;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Capture.Forms
{
    [DialogAnalyticsIgnore]
    public sealed partial class GeneratingSlidesForm : Form
    {
        public GeneratingSlidesForm()
        {
            InitializeComponent();

            //move to center of cursor screen
            Screen screen = Screen.FromPoint(Cursor.Position);
            if (screen != null)
            {
                var area = screen.Bounds;

                this.StartPosition = FormStartPosition.Manual;
                // Example: on a 1920-wide screen starting at x 1920, a 400-wide form gets x = 1920
                // + 760 = 2680; the zero size is ignored because only Location is specified.
                this.SetBounds(area.Left + (area.Width - this.Width) / 2,
                               area.Top + (area.Height - this.Height) / 2,
                               0,
                               0,
                               BoundsSpecified.Location);
            }
        }
    }
}
