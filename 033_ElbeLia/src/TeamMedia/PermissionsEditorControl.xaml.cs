using System.Windows;
using Zaldaren.Utilities;
using Zaldaren.Wpf.Attached;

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
