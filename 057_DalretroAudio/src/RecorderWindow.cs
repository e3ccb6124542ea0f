/*
 * Hidden native window that receives wave-input callback messages and turns the open, close and
 * data notifications into .NET events. For a data message, its LParam is passed on as the buffer
 * header pointer. The handle lives from construction until Dispose.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Security.Permissions;
#endregion

namespace Dalretro.Audio
{
    internal class RecorderWindow : NativeWindow ,IDisposable
	{
		public event EventHandler Open;
		public event EventHandler Close;
		public event WinApi.HeaderEventHandler Data;
		
        protected virtual void OnOpen()
		{
			if (Open != null)
			{
				Open(this,EventArgs.Empty);
			}
		}
		
		protected virtual void OnClose()
		{
			if (Close != null)
			{
				Close(this,EventArgs.Empty);
			}
		}
		
		protected virtual void OnData(IntPtr headerPtr)
		{
			if (Data != null)
			{
				Data(this,headerPtr);
			}
		}


		#region Implementation
        internal RecorderWindow()
		{
			CreateParams cparams = new CreateParams();
			// An empty CreateParams is enough here, since the window only needs a handle so that
			// messages reach WndProc.
			CreateHandle(cparams);
		}
		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WinApi.MM_WIM_OPEN:
					OnOpen();
					break;
				case WinApi.MM_WIM_CLOSE:
					OnClose();
					break;
				case WinApi.MM_WIM_DATA:
					OnData(m.LParam);
					break;
			}
			// Every message, whether handled above or not, still goes on to the default handling.
			base.WndProc(ref m);
		}
        #endregion Implementation


        #region IDisposable Members

        public void Dispose()
        {
            if (this.Handle!=IntPtr.Zero)
            {
                this.DestroyHandle();
            }
        }

        #endregion
    }
}
