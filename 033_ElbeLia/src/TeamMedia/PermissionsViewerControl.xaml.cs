/*
 * Code-behind that only loads the control's markup through InitializeComponent.
 */
using System.Windows.Controls;
using ElbeLia.Subscription;

using Zaldaren.Wpf;

namespace ElbeLia.TeamMedia
{
    public partial class PermissionsViewerControl 
    {
        public PermissionsViewerControl()
        {
            InitializeComponent();
        }
    }
}
