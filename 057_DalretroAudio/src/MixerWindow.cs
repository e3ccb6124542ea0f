/*
 * A hidden native window that receives mixer notification messages and raises ControlChange for
 * control-change messages, passing WParam as the mixer ID and LParam as the control ID.
 * Line-change messages are accepted but raise nothing. The handle is created in the constructor,
 * and Dispose destroys it only if it is still non-zero.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Dalretro.Audio
{
    internal class MixerWindow : NativeWindow, IDisposable
    {
        #region Constructors

        public MixerWindow()
        {
            CreateParams cp = new CreateParams();
            this.CreateHandle(cp);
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
        #region Window Message Procedure

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case (int)WinApi.WinMsg.MM_MIXM_CONTROL_CHANGE:
                    OnControlChange(m.WParam.ToInt32(), m.LParam.ToInt32());
                    break;
                case (int)WinApi.WinMsg.MM_MIXM_LINE_CHANGE:
                    break;
            }
            // Every message, handled or not, is still passed to the base procedure for default
            // processing.
            base.WndProc(ref m);
        }

        #endregion
        #region Events

        public event Mixer.ControlChangeEventHandler ControlChange;
        #endregion
        #region On...
        protected virtual void OnControlChange(int mixerID, int controlID)
        {
            if (this.ControlChange != null)
                this.ControlChange(this, new ControlChangeEventArgs(mixerID, controlID));
        }
        #endregion
    }
}
