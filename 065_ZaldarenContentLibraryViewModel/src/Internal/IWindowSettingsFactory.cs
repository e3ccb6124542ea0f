/*
 * Builds window settings from stored settings and a zoom level.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal interface IWindowSettingsFactory
{
	IWindowSettings Create(ISettings settings, IZoomLevel zoomLevel);
}
