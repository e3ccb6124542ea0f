/*
 * Tells whether the user is in a trial and whether an item is available in it.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface ITrialInfo<in T>
{
	bool IsUserInTrial { get; }
	bool IsAvailableInTrial(T item);
}
