/*
 * A window whose bindings resolve against the supplied view model, which is set as the DataContext
 * after the XAML is built.
 */
namespace Zaldaren.Wpf.View
{
    using System.Windows;

    using Zaldaren.Dialogs;
    using Zaldaren.Wpf.ViewModel;

    [DialogAnalyticsIgnore]
    public partial class NewBadgeCallout : Window
    {
        public NewBadgeCallout(NewBadgeCalloutViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
