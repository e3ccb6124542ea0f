/*
 * Stored window bounds and zoom level, with Save.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using System.Drawing;

internal interface ISettings
{
	Rectangle Bounds { get; set; }
    float ZoomLevel { get; set; }
	void Save();
}
