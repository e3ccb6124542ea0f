/*
 * Zoom level with its range, current value, and enable and update events.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

public interface IZoomLevel : IUpdateable, IEnableable
{
	float Minimum { get; }
	float Maximum { get; }
	float Value { get; set; }
}
