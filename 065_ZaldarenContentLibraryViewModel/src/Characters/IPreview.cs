/*
 * Extends the base preview with the configuration tabs shown for the selected character.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

public interface IPreview : ContentLibrary.ViewModel.IPreview
{
	ITab ConfigurationTabs { get; }
}
