/*
 * Commands that accept or cancel the browser.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface INotifier
{
	void Accept();
	void Cancel();
}
