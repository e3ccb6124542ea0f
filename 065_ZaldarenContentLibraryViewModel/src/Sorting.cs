/*
 * Orders items by name, publish date or recent use.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public enum Sorting
{
	Alphabetical,
	PublishDate,
	RecentlyUsed
}
