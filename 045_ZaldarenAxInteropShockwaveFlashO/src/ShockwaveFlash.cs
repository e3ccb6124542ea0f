/*
 * Flash control that can run without a form of its own. When constructed windowless, it creates
 * and shows a ParkingWindow for itself. Disposing the control hides, closes and disposes that
 * window after the base control has been disposed.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.SwfSource;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public class ShockwaveFlash : AxShockwaveFlashObjects.AxShockwaveFlash
    {
        private Windows.Forms.ParkingWindow parkingwindow;

        public ShockwaveFlash(bool windowLess)
        {
            if (windowLess)
            {
                this.parkingwindow = Windows.Forms.ParkingWindow.CreateAndShow(Size.Empty, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && parkingwindow != null)
            {
                parkingwindow.Hide();
                parkingwindow.Close();
                parkingwindow.Dispose();
                parkingwindow = null;
            }
        }
    }
}
