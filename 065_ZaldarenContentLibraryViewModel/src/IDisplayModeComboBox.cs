namespace Zaldaren.ContentLibrary.ViewModel;

using TeamSlides;

/// <summary>
/// The display mode picker, which can be hidden or disabled.
/// </summary>
public interface IDisplayModeComboBox : IComboBox<DisplayMode>, IEnableable
{
	// ReSharper disable UnusedMemberInSuper.Global
	bool Visible { get; }
	string Label { get; }
	// ReSharper restore UnusedMemberInSuper.Global
}
