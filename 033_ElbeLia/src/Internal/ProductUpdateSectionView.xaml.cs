/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ElbeLia.Internal
{
    internal sealed partial class ProductUpdateSectionView : UserControl
    {
        public ProductUpdateSectionView()
        {
            this.InitializeComponent();
        }
    }
}
