/*
 * Code-behind for a user control that does nothing beyond loading the layout defined in its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace ElbeLia.AssetLibrary.Views
{
    [ExcludeFromCodeCoverage]
    internal sealed partial class AssetNavigator : UserControl
    {
        public AssetNavigator()
        {
            InitializeComponent();
        }
    }
}
