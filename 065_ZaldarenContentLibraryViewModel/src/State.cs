/*
 * Item states; IMetaItemPainter has one painter for each of them.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public enum State
{
	Available,
	Unavailable,
	Downloading,
	Locked,
	Error
}
