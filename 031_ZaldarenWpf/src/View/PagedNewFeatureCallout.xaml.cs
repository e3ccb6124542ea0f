/*
 * Code-behind for a callout view that loads its XAML and binds to the given view model.
 */
using Zaldaren.Wpf.ViewModel;

namespace Zaldaren.Wpf.View
{
    public partial class PagedNewFeatureCallout
    {
        public PagedNewFeatureCallout(PagedNewFeatureCalloutViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
