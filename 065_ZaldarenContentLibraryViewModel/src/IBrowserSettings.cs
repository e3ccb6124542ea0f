/*
 * Lets the view keep settings changes with Save or discard them with Cancel.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface IBrowserSettings
{
	void Save();
	void Cancel();
}
