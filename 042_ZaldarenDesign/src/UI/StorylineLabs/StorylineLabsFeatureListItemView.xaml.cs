using System.Windows.Controls;

namespace Zaldaren.Design.UI.StorylineLabs
{
    /// <summary>
    /// Interaction logic for StorylineLabsFeatureListItemView.xaml
    /// </summary>
    public partial class StorylineLabsFeatureListItemView : UserControl
    {
        /// <summary>
        /// Initialises a new instance of the StorylineLabsFeatureListItemView class
        /// </summary>
        public StorylineLabsFeatureListItemView()
        {
            // Loads the XAML-defined content for this item.
            InitializeComponent();
        }
    }
}
