using System.Windows.Controls;

namespace ElbeLia.AI.Audio.View
{
    /// <summary>
    /// Interaction logic for HighQualityIcon.xaml
    /// </summary>
    public partial class HighQualityIcon : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the icon has no logic of its own.
        /// </summary>
        public HighQualityIcon()
        {
            InitializeComponent();
        }
    }
}
