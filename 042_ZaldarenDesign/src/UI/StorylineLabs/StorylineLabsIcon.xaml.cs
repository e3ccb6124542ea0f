using System.Windows.Controls;

namespace Zaldaren.Design.UI.StorylineLabs
{
    /// <summary>
    /// Interaction logic for StorylineLabsIcon.xaml
    /// </summary>
    public partial class StorylineLabsIcon : UserControl
    {
        /// <summary>
        /// Initialises a new instance of the StorylineLabsIcon class
        /// </summary>
        public StorylineLabsIcon()
        {
            // Loads the XAML-defined content for the icon.
            InitializeComponent();
        }
    }
}
