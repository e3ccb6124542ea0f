/*
 * Hosts the rounded corners options, each instance creating its own view model and forwarding
 * refresh requests to it.
 */
using System.Windows.Controls;

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;

public partial class RoundedCornersDialogControl : UserControl
{
    private readonly RoundedCornersOptionsViewModel viewModel;

    public RoundedCornersDialogControl()
    {
        viewModel = new RoundedCornersOptionsViewModel(true);
        DataContext = viewModel;
        InitializeComponent();
    }

    internal void RefreshOptions(bool updateLockSetting = false) => viewModel.RefreshOptions(updateLockSetting);
}
