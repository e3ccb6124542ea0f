/*
 * Window bounds and zoom level, with Save to store them.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

public interface IWindowSettings
{
	Rectangle Bounds { get; set; }
	IZoomLevel ZoomLevel { get; }
	void Save();
}
