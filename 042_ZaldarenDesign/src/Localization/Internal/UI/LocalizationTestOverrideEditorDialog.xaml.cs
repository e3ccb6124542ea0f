/*
 * Builds the dialog from its markup and makes the given test-override view model its DataContext,
 * so the markup's bindings read from it.
 */
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.Design.Localization.Internal.UI
{
    /// <summary>Interaction logic for LocalizationTestOverrideEditorDialog.xaml</summary>
    public partial class LocalizationTestOverrideEditorDialog
    {
        public LocalizationTestOverrideEditorDialog(LocalizationTestOverrideEditorViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
