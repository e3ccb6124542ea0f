using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// A window kept off screen, out of the taskbar, that gives a control a parent with a handle
	/// so the control can create its own handle and render without being on a visible form.
	/// </summary>
	public class ParkingWindow : Form
	{
		public ParkingWindow()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(-32000, -32000);
		}

		/// <summary>
		/// Shows a parking window of the given size holding the control.
		/// </summary>
		public static ParkingWindow CreateAndShow(Size size, Control control)
		{
			ParkingWindow window = new ParkingWindow();
			window.ClientSize = size;
			window.Controls.Add(control);
			window.Show();
			return window;
		}
	}
}
