/*
 * A WPF user control whose only code loads its XAML-defined layout on construction.
 */
using System.Windows.Controls;

namespace ElbeLia.StorylineLabs.View
{
    /// <summary>
    /// Interaction logic for StorylineLabsItemView.xaml
    /// </summary>
    public partial class StorylineLabsItemView : UserControl
    {
        public StorylineLabsItemView()
        {
            // Builds the visual tree declared in the XAML; without this call the control renders
            // empty.
            InitializeComponent();
        }
    }
}
