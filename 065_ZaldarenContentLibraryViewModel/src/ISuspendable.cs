/*
 * Suspend and Resume calls for an object that can pause its work.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface ISuspendable
{
	void Suspend();
	void Resume();
}
