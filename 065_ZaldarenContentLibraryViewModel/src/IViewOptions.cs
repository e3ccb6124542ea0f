/*
 * Whether several items may be selected, and whether none may be.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface IViewOptions
{
	bool MultiSelect { get; }
	bool AllowNoSelection { get; }
}
