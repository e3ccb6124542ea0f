/*
 * Like the badge callout, this window takes a NewBadgeCalloutViewModel and sets it as the
 * DataContext after XAML initialization.
 */
namespace Zaldaren.Wpf.View
{
    using System.Windows;

    using Zaldaren.Dialogs;
    using Zaldaren.Wpf.ViewModel;

    [DialogAnalyticsIgnore]
    public partial class NewFeatureCallout : Window
    {
        public NewFeatureCallout(NewBadgeCalloutViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
