using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ElbeLia.Triggers.Internal.View;

/// <summary>
/// Interaction logic for EditableBlock.xaml
/// </summary>
public partial class EditableBlock : UserControl
{
	public EditableBlock()
	{
		InitializeComponent();
		this.Popup.CustomPopupPlacementCallback = PlacePopup;
	}
	
	/// <summary>
	/// Opens the popup directly below the button, lined up with its left edge.
	/// </summary>
	private static CustomPopupPlacement[] PlacePopup(Size popupSize, Size targetSize, Point offset)
	{
		return
		[
			new CustomPopupPlacement(new Point(0, targetSize.Height), PopupPrimaryAxis.Vertical)
		];
	}

	/// <summary>
	/// Opening the popup on focus only helps keyboard users; a mouse click already toggles the
	/// button itself.
	/// </summary>
	private void Button_OnGotFocus(object sender, RoutedEventArgs e)
	{
		// make sure to not open the popup when the user is using the mouse to click the button
		if (Mouse.LeftButton == MouseButtonState.Pressed) 
			return;
		
		this.Button.IsChecked = true;
	}
}
