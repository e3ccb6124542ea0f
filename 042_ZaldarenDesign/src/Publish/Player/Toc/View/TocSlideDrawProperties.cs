/*
 * A user control whose one designer-built check box holds the ShowSlideDrawContents flag, read and
 * written through the property.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed partial class TocSlideDrawProperties : UserControl
    {
        public TocSlideDrawProperties()
        {
            InitializeComponent();
        }

        public bool ShowSlideDrawContents
        {
            get { return this.checkBoxShow.Checked; }
            set { this.checkBoxShow.Checked = value; }
        }
    }
}
