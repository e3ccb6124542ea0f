// Stand-in for the Flash Player ActiveX control (interop assembly AxShockwaveFlashObjects). The
// player is not installed here: the control never creates its ActiveX object, so every call into
// the player fails the way a control without its object does.
using System;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class _IShockwaveFlashEvents_FSCommandEvent
    {
        public string command;
        public string args;

        public _IShockwaveFlashEvents_FSCommandEvent(string command, string args)
        {
            this.command = command;
            this.args = args;
        }
    }

    public delegate void _IShockwaveFlashEvents_FSCommandEventHandler(object sender, _IShockwaveFlashEvents_FSCommandEvent e);

    public class AxShockwaveFlash : AxHost
    {
        private const string FlashClsid = "d27cdb6e-ae6d-11cf-96b8-444553540000";

        public AxShockwaveFlash() : base(FlashClsid)
        {
        }

        public event _IShockwaveFlashEvents_FSCommandEventHandler FSCommand;

        private static Exception NotCreated(string member, ActiveXInvokeKind kind)
        {
            return new InvalidActiveXStateException(member, kind);
        }

        public virtual string Movie
        {
            get => throw NotCreated("Movie", ActiveXInvokeKind.PropertyGet);
            set => throw NotCreated("Movie", ActiveXInvokeKind.PropertySet);
        }

        public virtual string FlashVars
        {
            get => throw NotCreated("FlashVars", ActiveXInvokeKind.PropertyGet);
            set => throw NotCreated("FlashVars", ActiveXInvokeKind.PropertySet);
        }

        public virtual int BackgroundColor
        {
            get => throw NotCreated("BackgroundColor", ActiveXInvokeKind.PropertyGet);
            set => throw NotCreated("BackgroundColor", ActiveXInvokeKind.PropertySet);
        }

        public virtual void SetVariable(string name, string value)
        {
            throw NotCreated("SetVariable", ActiveXInvokeKind.MethodInvoke);
        }

        public virtual string GetVariable(string name)
        {
            throw NotCreated("GetVariable", ActiveXInvokeKind.MethodInvoke);
        }

        public virtual string CallFunction(string request)
        {
            throw NotCreated("CallFunction", ActiveXInvokeKind.MethodInvoke);
        }

        public virtual void GotoFrame(int frameNum)
        {
            throw NotCreated("GotoFrame", ActiveXInvokeKind.MethodInvoke);
        }

        public virtual int FlashVersion()
        {
            throw NotCreated("FlashVersion", ActiveXInvokeKind.MethodInvoke);
        }

        public virtual void Stop()
        {
            throw NotCreated("Stop", ActiveXInvokeKind.MethodInvoke);
        }

        protected virtual void OnFSCommand(_IShockwaveFlashEvents_FSCommandEvent e)
        {
            FSCommand?.Invoke(this, e);
        }
    }

    /// <summary>
    /// The ActiveX wrapper of the extended player class; like its base, it never creates its
    /// object here.
    /// </summary>
    public class AxShockwaveFlashEx : AxShockwaveFlash
    {
    }
}
