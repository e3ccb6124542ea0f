/*
 * Code-behind for a user control whose constructor only loads its markup-defined content.
 */
using System.Windows.Controls;

namespace Zaldaren.ThreeSixty.Design.Deployment.View
{
    public partial class LegacyFeedback : UserControl
    {
        public LegacyFeedback()
        {
            InitializeComponent();
        }
    }
}
