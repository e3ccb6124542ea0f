/*
 * State indicators are shown either on no items or on all of them.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public enum StateIndicators
{
	None,
	All
}
