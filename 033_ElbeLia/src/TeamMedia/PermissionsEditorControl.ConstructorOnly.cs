using System.Windows;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// Interaction logic for PermissionsEditorControl.xaml
    /// </summary>
    public partial class PermissionsEditorControl
    {
        /// <summary>
        /// The host assigns DataContext, as FolderNameDialog does.
        /// </summary>
        public PermissionsEditorControl()
        {
            InitializeComponent();
        }
    }
}
