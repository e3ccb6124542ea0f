/*
 * Reports the number of selected slides as a read-only integer.
 */
namespace Zaldaren.Design;

public interface ISelectedSlideCountProvider {
	int SelectedSlideCount { get; }
}
