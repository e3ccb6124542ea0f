/*
 * Code-behind for a user control whose content comes entirely from its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace ElbeLia.AssetLibrary.Views
{
    [ExcludeFromCodeCoverage]
    public partial class BlankStateView : UserControl
    {
        public BlankStateView()
        {
            InitializeComponent();
        }
    }
}
