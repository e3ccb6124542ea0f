using System;
using System.Windows.Forms;

namespace Dalretro.Audio
{
	/// <summary>
	/// Represents a class for WM_OPEN / WM_CLOSE / WM_DONE messages.
	/// </summary>
	internal class PlayerWindow : NativeWindow, IDisposable
	{
		/// <summary>
		/// Triggered when the player is opened.
		/// </summary>
		public event EventHandler Open;

		/// <summary>
		/// Triggered when the player has played a buffer.
		/// </summary>
		public event WinApi.HeaderEventHandler Done;

		/// <summary>
		/// Triggered when the player is closed
		/// </summary>
		public event EventHandler Close;

		protected virtual void OnOpen()
		{
			if (Open != null)
			{
				Open(this, EventArgs.Empty);
			}
		}

		protected virtual void OnClose()
		{
			if (Close != null)
			{
				Close(this, EventArgs.Empty);
			}
		}

		protected virtual void OnDone(IntPtr header)
		{
			if (Done != null)
			{
				Done(this, header);
			}
		}

		/// <summary>
		/// Initializes a new instance of the PlayerWindow.
		/// </summary>
		internal PlayerWindow() 
		{
			CreateParams cp = new CreateParams();
			// The wave device is opened against this handle with the window callback, so the
			// driver posts its open, done and close messages here.
			this.CreateHandle(cp);
		}

		/// <summary>
		/// Captures window messages: WM_OPEN / WM_CLOSE / WM_DONE.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WinApi.WOM_OPEN: OnOpen();break;
				case WinApi.WOM_CLOSE: OnClose();break;
				// For the done message, LParam points to the finished WAVEHDR.
				case WinApi.WOM_DONE: OnDone(m.LParam);break;
			}
			// Every message still reaches default processing, including the ones handled above.
			base.WndProc(ref m);
		}

		#region IDisposable Members

		public void Dispose()
		{
			// DestroyHandle resets Handle to zero, so a second call does nothing.
			if (this.Handle != IntPtr.Zero)
			{
				DestroyHandle();
			}
		}
		#endregion
	}
}
