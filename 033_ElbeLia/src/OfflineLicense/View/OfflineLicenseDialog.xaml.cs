/*
 * Opens the offline-license dialog modally with a view model seeded from the request token and
 * license key, then returns the view model's final key on success.
 */
using ElbeLia.OfflineLicense.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.OfflineLicense.View;

public partial class OfflineLicenseDialog : DialogWindow
{
    public OfflineLicenseDialog()
    {
        InitializeComponent();
    }

    public static OfflineLicenseDialogResult ShowDialog(string requestToken, string licenseKey)
    {
        var dialog = new OfflineLicenseDialog();
        var viewModel = new OfflineLicenseViewModel(requestToken, licenseKey, () =>
        {
            dialog.DialogResult = true;
            dialog.Close();
        });

        dialog.DataContext = viewModel;

        // A window closed any way other than through the view model's callback yields an empty,
        // unsuccessful result.
        if (dialog.ShowDialog() != true)
        {
            return new OfflineLicenseDialogResult(string.Empty, false);
        }

        return new OfflineLicenseDialogResult(viewModel.LicenseKey, true);
    }
}
