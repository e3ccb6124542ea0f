/*
 * A hidden native window that turns waveOut notification messages into events. Open and close
 * messages raise Open and Close, and a done message raises Done with the message's LParam passed
 * on as a header pointer. The handle exists from construction until Dispose, which destroys it
 * only if it is still non-zero.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Dalretro.Audio
{
    internal class PlayerWindow : NativeWindow, IDisposable
    {
        #region Constructors

        internal PlayerWindow()
        {
            CreateParams cp = new CreateParams();
            this.CreateHandle(cp);
        }

        #endregion

        #region Events

        public event EventHandler Open;
        public event EventHandler Close;
        public event WinApi.HeaderEventHandler Done;

        #endregion

        #region On...
        protected virtual void OnOpen()
        {
            if (this.Open != null)
                this.Open(this, EventArgs.Empty);
        }
        protected virtual void OnClose()
        {
            if (this.Close != null)
                this.Close(this, EventArgs.Empty);
        }
        /// <summary>
        /// The pointer is forwarded untouched; reading or releasing the header it points to is left
        /// to Done's handlers.
        /// </summary>
        protected virtual void OnDone(IntPtr header)
        {
            if (this.Done != null)
                this.Done(this, header);
        }
        #endregion

        #region Window Message Procedure

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case (int)WinApi.WinMsg.MM_WOM_OPEN: OnOpen(); break;
                case (int)WinApi.WinMsg.MM_WOM_CLOSE: OnClose(); break;
                case (int)WinApi.WinMsg.MM_WOM_DONE: OnDone(m.LParam); break;
            }
            // Default processing runs for all messages, including the three handled above.
            base.WndProc(ref m);
        }

        #endregion
        #region IDisposable

        public void Dispose()
        {
            if (this.Handle != IntPtr.Zero)
            {
                this.DestroyHandle();
            }
        }
        #endregion
    }
}
