/*
 * WPF view for rounded-corner options, bound to its own non-dialog view model; it exposes that
 * model's link state and passes refresh requests to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;

public partial class RoundedCornersOptionsControl : UserControl
{
	private readonly RoundedCornersOptionsViewModel viewModel;

	public bool IsLinked => viewModel.LockValues;

	public RoundedCornersOptionsControl()
	{
        viewModel = new RoundedCornersOptionsViewModel(false);
        DataContext = viewModel;
        InitializeComponent();
	}

    internal void RefreshOptions(bool updateLockSetting = false)
    {
        viewModel.RefreshOptions(updateLockSetting);
    }
}
