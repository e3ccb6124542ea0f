/*
 * A WPF user control whose visual content comes entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks
{
    public partial class SlideGroup : UserControl
    {
        public SlideGroup()
        {
            // Builds the elements declared in XAML; without this the control stays empty.
            InitializeComponent();
        }
    }
}
