/*
 * Wraps the desktop behind IDesktop: it reports the bounds spanning all monitors and copies a
 * block of the screen into a given Graphics.
 */
using System.Windows.Forms;

namespace ElbeLia.Controls
{
	internal sealed class Desktop : IDesktop
	{
		public System.Drawing.Rectangle VirtualScreenBounds => SystemInformation.VirtualScreen;

		public void CopyToGraphics(System.Drawing.Graphics graphics, int sourceX, int sourceY, int destinationX, int destinationY, System.Drawing.Size blockRegionSize)
		{
			graphics.CopyFromScreen(sourceX, sourceY, destinationX, destinationY, blockRegionSize);
		}
	}
	}
