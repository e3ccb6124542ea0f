/*
 * Exposes Windows mixer devices through winmm. The `WinApi` part adds an extended window-style
 * flag set and the callback delegate signatures used for ACM and waveIn/waveOut. `Mixer` opens the
 * device chosen by `MixerNo`. It owns a hidden `MixerWindow` that receives change messages and
 * passes them on as `ControlChange` events. `GetDestination` returns a line. A `MixerLine` builds
 * its `MixerControl` wrappers lazily, choosing the subclass by control type. Each control read or
 * write fills a `MIXERCONTROLDETAILS` buffer in unmanaged memory that is allocated and freed
 * within that call. `GetMixerNo` finds the mixer index for a wave device by briefly opening the
 * device and asking winmm which mixer it belongs to.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;


namespace Dalretro.Audio
{
        #region WinApi

    sealed partial class WinApi
    {

        #region Enum

        /// <summary>
        /// These are bit flags to combine with OR. `Left`, `LTRReading` and `RightScrollBar` are
        /// zero: they hold whenever the matching nonzero bit is clear, so `HasFlag` on them is
        /// always true.
        /// </summary>
        [Flags]
        public enum WindowStyleEx: int
        {
            DlgModalFrame = 0x00000001,
            NoParentNotify = 0x00000004,
            Topmost = 0x00000008,
            AcceptFiles = 0x00000010,
            Transparent = 0x00000020,
            MDIChild = 0x00000040,
            ToolWindow = 0x00000080,
            WindowEdge = 0x00000100,
            ClientEdge = 0x00000200,
            ContextHelp = 0x00000400,
            Right = 0x00001000,
            Left = 0x00000000,
            RTLReading = 0x00002000,
            LTRReading = 0x00000000,
            LeftScrollBar = 0x00004000,
            RightScrollBar = 0x00000000,
            ControlParent = 0x00010000,
            StaticEdge = 0x00020000,
            APPWindow = 0x00040000,
            Layered = 0x00080000,
            NoInheritLayout = 0x00100000,  // Disable inheritance of this window's layout to child windows
            LayoutRTL = 0x00400000,  // Right to left mirroring
            Composited = 0x02000000,  // Paint all the children of a window in bottom up order
            NoActivate = 0x08000000,
        }

        
        #endregion
        #region Delegates
        /// <summary>
        /// The `GCHandle` parameters carry managed instance data back through native code. Any
        /// delegate handed to native code must stay reachable for as long as native code may call
        /// it.
        /// </summary>
        public delegate bool _acmDriverEnumCallback(IntPtr hadid, GCHandle dwInstance, int fdwSupport);
        public delegate bool _acmFormatEnumCallback(IntPtr hadid, ref AcmFormatDetails pafd, GCHandle dwInstance, int fdwSupport);
        public delegate bool _acmFormatTagEnumCallback(IntPtr hadid, ref AcmFormatTagDetails paftd, GCHandle dwInstance, int fdwSupport);
        public delegate int acmFormatChooseHookProc(IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam);
        public delegate void acmStreamConvertCallback(IntPtr has, int uMsg, uint dwInstance, IntPtr lParam1, IntPtr lParam2);
        public delegate void waveInProc(IntPtr hdrvr, int uMsg, GCHandle dwUser, WaveHdr wavhdr, IntPtr dwParam2);
		public delegate void waveOutProc(IntPtr hwo, int uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2);
        #endregion 
    }

    #endregion

    /// <summary>
    /// Setting `MixerNo` opens a device, so even the default constructor opens mixer 0. `Dispose`
    /// closes the handle and the callback window.
    /// </summary>
    [ToolboxBitmap(typeof(Mixer), "Bitmap.Mixer.bmp")]
    public class Mixer : Component
    {



        /// <summary>
        /// Looks up the mixer for an output device by its player ID.
        /// </summary>
        internal static int GetMixerNo(PlayerEx playerEx)
        {
            return GetMixerNo(playerEx.PlayerID, false);
        }

        /// <summary>
        /// Looks up the mixer for an input device; the recorder ID is cast to `IntPtr` so both
        /// kinds share one lookup.
        /// </summary>
        internal static int GetMixerNo(RecorderEx recorderEx)
        {
            return GetMixerNo((IntPtr)recorderEx.RecorderID, true);
        }

        /// <summary>
        /// Opens the wave device, opens the mixer tied to that wave handle, then asks winmm for the
        /// mixer's index. Returns -1 only when ACM lists no format for the probe format. Every
        /// failed native call throws through `CheckInError`, `CheckOutError` or `CheckMixerError`.
        /// </summary>
        internal static int GetMixerNo(IntPtr deviceId, bool isRecorder)
        {
           

            // Both handles start at zero so the `finally` block can tell which ones were actually
            // opened.
            IntPtr hWave = IntPtr.Zero;
            IntPtr mixerHandle = IntPtr.Zero;
            try
            {
                // An 8000 Hz, mono, 8-bit PCM format is used only to open the device. The first
                // matching ACM entry supplies the format handle.
                WaveFormat waveFormat = new WaveFormat();
                waveFormat.wFormatTag = (short)WaveFormats.Pcm;
                waveFormat.nChannels = 1;
                waveFormat.nSamplesPerSec = 8000;
                waveFormat.wBitsPerSample = 8;

                FormatDetails[] formats = AudioCompressionManager.GetFormatList(waveFormat);
                if (formats.Length == 0)
                    return -1;

                IntPtr formatHandle = formats[0].FormatHandle;
                // A device id of -1 uses flag 0; any other id uses flag 4.
                int flag = (deviceId == (IntPtr)(-1)) ? 0 : 4;
                

                if (isRecorder)
                {
                    RecorderEx.CheckInError(WinApi.waveInOpen(ref hWave, (uint)deviceId, formatHandle, IntPtr.Zero, IntPtr.Zero, flag));
                }
                else
                {
                    PlayerEx.CheckOutError(WinApi.waveOutOpen(ref hWave, (uint)deviceId, formatHandle, IntPtr.Zero, IntPtr.Zero, flag));
                }

                if (isRecorder)
                {
                    // Opening the mixer by wave handle rather than by index selects the mixer
                    // attached to that device.
                    CheckMixerError(WinApi.mixerOpen(ref mixerHandle, (uint)hWave, IntPtr.Zero, IntPtr.Zero, (uint)WinApi.MIXER_OBJECTF.MIXER_OBJECTF_HWAVEIN));
                }
                else
                {
                    CheckMixerError(WinApi.mixerOpen(ref mixerHandle, (uint)hWave, IntPtr.Zero, IntPtr.Zero, (uint)WinApi.MIXER_OBJECTF.MIXER_OBJECTF_HWAVEOUT));
                }

                int mixerNo = 0;
                // Turns the mixer handle back into the zero-based index that `MixerNo` and
                // `GetMixerName` take.
                CheckMixerError(WinApi.mixerGetID(mixerHandle,out mixerNo, WinApi.MIXER_OBJECTF.MIXER_OBJECTF_MIXER));
               
                return mixerNo;

            }
            finally
            {
                // The mixer is closed before the wave device it was opened through. Each close is
                // skipped when its handle is still zero.
                if (mixerHandle != IntPtr.Zero)
                    WinApi.mixerClose(mixerHandle);

                
            
                if (hWave != IntPtr.Zero)
                {
                    if (isRecorder)
                    {
                        WinApi.waveInClose(hWave);
                    }
                    else
                    {
                        WinApi.waveOutClose(hWave);
                    }
                }
                
            }
        }

        /// <summary>
        /// `Playback` and `Recording` are component-type values meant to be passed to
        /// `GetDestination`.
        /// </summary>
        public static readonly int Playback = (int)WinApi.MIXERLINE_COMPONENTTYPE.DST_SPEAKERS;
        public static readonly int Recording = (int)WinApi.MIXERLINE_COMPONENTTYPE.DST_WAVEIN;
        #region Constructors
        public Mixer()
        {
            MixerNo = 0;
        }
        #endregion

        /// <summary>
        /// Valid indices run from 0 to `MixerCount - 1`. The name comes from the device
        /// capabilities read for that index.
        /// </summary>
        public static string GetMixerName(int index)
        {
            return GetMixerCaps(index).szPname;
        }

        private static WinApi.MIXERCAPS GetMixerCaps(int index)
        {
            WinApi.MIXERCAPS caps = new WinApi.MIXERCAPS();
            WinApi.mixerGetDevCaps((uint)index, ref caps, Helper.SizeOfMIXERCAPS);
            return caps;
        }

        /// <summary>
        /// Each call asks winmm afresh, so the count reflects devices added or removed since the
        /// last call.
        /// </summary>
        public static int MixerCount
        {
            get
            {
                return WinApi.mixerGetNumDevs();

            }

        }

        /// <summary>
        /// The handle is zero before a device is opened and after `CloseMixer`. It is hidden from
        /// the designer because it exists only at run time.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IntPtr MixerID
        {
            get
            {
                return fMixerHandle;
            }
        }

        #region MixerNo
        private int _MixerNo;
	    [DefaultValue(0)]
	    public int MixerNo
	    {
		    get { return _MixerNo;}
		    // The previous handle and window are released first, so switching devices never leaves
		    // two open. A new window is created before `mixerOpen` because its handle is passed,
		    // with flag 0x00010000, as the target for change notifications. Assigning the same
		    // number again reopens the device.
		    set 
            { 
                _MixerNo = value;
                CloseMixer();

                caps = new WinApi.MIXERCAPS();
                WinApi.mixerGetDevCaps((uint)_MixerNo, ref caps, Helper.SizeOfMIXERCAPS);
                _mixerName = caps.szPname;
                _callbackWindow = new MixerWindow();
                _callbackWindow.ControlChange += new ControlChangeEventHandler(_callbackWindow_ControlChange);
                           
                WinApi.mixerOpen(ref fMixerHandle, (uint)_MixerNo, _callbackWindow.Handle, IntPtr.Zero, 0x00010000u);

            
            }
	    }
        #endregion

        /// <summary>
        /// Both fields are reset after release, so calling this twice, or before anything was
        /// opened, does nothing.
        /// </summary>
        private void CloseMixer()
        {
            if (fMixerHandle != IntPtr.Zero)
            {
                WinApi.mixerClose(fMixerHandle);
                fMixerHandle = IntPtr.Zero;
            }
            if (_callbackWindow != null)
            {
                _callbackWindow.Dispose();
                _callbackWindow = null;
            }
        }

        /// <summary>
        /// Native resources are released only on an explicit `Dispose`, not from a finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CloseMixer();
            base.Dispose(disposing);
        }

        public string MixerName
        {
            get
            {
                return _mixerName;
            }
        }
        #region CheckMixerError

        /// <summary>
        /// Any result code other than `MMSYSERR_NOERROR` becomes a `MixerException` carrying that
        /// code.
        /// </summary>
        internal static void CheckMixerError(int err)        
        {
            if (err == WinApi.MMSYSERR_NOERROR)
                return;
            throw new MixerException(err);
        }

        #endregion        

        private IntPtr fMixerHandle = new IntPtr();

        #region GetDestination

        /// <summary>
        /// `lineType` is a component type such as `Playback` or `Recording`. The line is looked up
        /// by mixer number, and the returned line keeps the open handle for later control queries.
        /// Any exception, including a `MixerException`, makes this return null instead of throwing.
        /// </summary>
        public DestinationLine GetDestination(int lineType)
        {
            WinApi.MIXERLINE mxl = new WinApi.MIXERLINE();
            mxl.cbStruct = Helper.SizeOfMIXERLINE;
            mxl.dwComponentType = (WinApi.MIXERLINE_COMPONENTTYPE)lineType;

            try
            {
                CheckMixerError(WinApi.mixerGetLineInfo(_MixerNo, ref mxl, 3u));
                return new DestinationLine(mxl, fMixerHandle,mxl.dwDestination,mxl.cConnections);
            }
            catch (Exception)
            {
                return null;
            }


        }
        #endregion

        public event ControlChangeEventHandler ControlChange;
        /// <summary>
        /// Raises `ControlChange` with the mixer handle and control id from the notification;
        /// nothing happens when no handler is attached.
        /// </summary>
        protected virtual void OnControlChange(IntPtr mixerID, IntPtr controlID)
        {
            if (ControlChange != null)
            {
                ControlChange(this, new ControlChangeEventArgs(mixerID, controlID));
            }
        }

        private MixerWindow _callbackWindow;
        private WinApi.MIXERCAPS caps;
        /// <summary>
        /// Re-raises the window's event so that handlers see this `Mixer` as the sender.
        /// </summary>
        private void _callbackWindow_ControlChange(object sender, ControlChangeEventArgs e)
        {
            OnControlChange(e.MixerID, e.ControlID);
        }
        #region ControlChangeEventHandler



        public delegate void ControlChangeEventHandler(object sender, ControlChangeEventArgs e);
        #endregion

        private string _mixerName;
    }


    /// <summary>
    /// Fallback wrapper for every control type that `MixerLine.CreateMixerControl` does not
    /// recognise. It uses the base single-value read and write.
    /// </summary>
    public class MixerBoolControl : MixerControl
    {
        #region Constructors
        internal MixerBoolControl( MixerLine mixerLine, WinApi.MIXERCONTROL mc)
            : base(mixerLine, mc)
        {
        }
        #endregion
    }

    /// <summary>
    /// Wraps a `MIXERCONTROL` snapshot taken when the line's controls were listed. Values are read
    /// live from the device on each access, through a detail buffer built by
    /// `GetMixerControlDetails`.
    /// </summary>
    public abstract class MixerControl
    {
        #region Constructors
        internal MixerControl( MixerLine mixerLine, WinApi.MIXERCONTROL mc)
        {
            _mixerLine = mixerLine;
            _mc = mc;
        }
        #endregion

        #region [ Properties Region ]
        public MixerLine MixerLine
        {
            get
            {
                return _mixerLine;
            }
        }
        public IntPtr MixerID
        {
            get
            {
                return _mixerLine.MixerID;
            }
        }
        public int ControlID
        {
            get
            {
                return _mc.dwControlID;
            }
        }
        public string ShortName
        {
            get
            {
                return _mc.szShortName;
            }
        }
        public string Name
        {
            get
            {
                return _mc.szName;
            }
        }
  
        /// <summary>
        /// Reads or writes one channel's first 32-bit item. List controls override this to mean the
        /// selected item index.
        /// </summary>
        public int Value
        {
            get
            {
                return GetValue();

            }
            set
            {
                SetValue(value);
            }
        }
        #endregion

        #region [ Methods Region ]

        #region SetValue
        /// <summary>
        /// Builds a one-channel buffer, stores the value in it, sends it to the device and frees
        /// the buffer after the call.
        /// </summary>
        protected virtual void SetValue(int value)
        {
            WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetails(1);
            Marshal.WriteInt32(mcd.paDetails, value);
            WinApi.mixerSetControlDetails(this.MixerID, ref mcd, 0);
            Marshal.FreeHGlobal(mcd.paDetails);
        }

        #endregion

        #region GetValue
        /// <summary>
        /// The buffer is freed only after the value has been copied out of unmanaged memory.
        /// </summary>
        protected virtual int GetValue()
        {
            WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetails(1);
            WinApi.mixerGetControlDetails(this.MixerID, ref mcd, 0);
            int result = Marshal.ReadInt32(mcd.paDetails);
            Marshal.FreeHGlobal(mcd.paDetails);
            return result;
        }
        #endregion

        #region GetMixerControlDetails
        /// <summary>
        /// Allocates `channels` × signed-detail-size bytes; for example, 2 channels with 4-byte
        /// items gives 8 bytes. The caller owns `paDetails` and must free it with `FreeHGlobal`.
        /// `cMultipleItems` is copied from the control snapshot.
        /// </summary>
        internal WinApi.MIXERCONTROLDETAILS GetMixerControlDetails(int channels)
        {
            WinApi.MIXERCONTROLDETAILS mcd = new WinApi.MIXERCONTROLDETAILS();
            mcd.cbStruct = (uint)Helper.SizeOfMIXERCONTROLDETAILS;
            mcd.dwControlID = _mc.dwControlID;
            mcd.dummyUnionName.cMultipleItems = _mc.cMultipleItems;
            mcd.cChannels = (uint)channels;
            mcd.cbDetails = (uint)Helper.SizeOfMIXERCONTROLDETAILS_SIGNED;

            IntPtr ptrToValue = Marshal.AllocHGlobal((int)(mcd.cChannels * mcd.cbDetails));
            mcd.paDetails = ptrToValue;

            return mcd;
        }



        #endregion

        #endregion

        /// <summary>
        /// Kept `internal` so that subclasses and this assembly can read bounds, metrics and item
        /// counts.
        /// </summary>
        internal WinApi.MIXERCONTROL _mc;

        private MixerLine _mixerLine;
    }


    /// <summary>
    /// Carries the raw winmm result code that `CheckMixerError` rejected.
    /// </summary>
    public class MixerException: AudioException
    {
        private int _ErrorCode;
        public MixerException(int errorCode)
        {
            _ErrorCode = errorCode;
        }

        public int ErrorCode
        {
            get
            {
                return _ErrorCode;
            }
        }
    }

    /// <summary>
    /// Created for control type 0x50030001u. It exposes the control's bounds and per-channel
    /// values.
    /// </summary>
    public class MixerIntControl : MixerControl
    {
        #region Constructors
        internal MixerIntControl(MixerLine mixerLine, WinApi.MIXERCONTROL mc)
            : base(mixerLine, mc)
        {
        }
        #endregion

        #region [ Properties Region ]
        /// <summary>
        /// The bounds come from the snapshot taken when controls were listed, so they are not
        /// re-read from the device.
        /// </summary>
        public int Minimum
        {
            get
            {
                return (int)_mc.Bounds.dwMinimum;
            }
        }
        public int Maximum
        {
            get
            {
                return (int)_mc.Bounds.dwMaximum;
            }
        }
        public int Steps
        {
            get
            {
                //strictly speaking, should return cSteps+1, but to force
                //<delivered value> = <minimum number of steps from the minimum value>
                return (int)_mc.Metrics.cSteps;
            }
        }
        /// <summary>
        /// A two-channel line is read as two values; any other channel count is read as one. For
        /// example, with `Channels == 2` the values sit at byte offsets 0 and `DWORD_Length`.
        /// </summary>
        public int[] Values
        {
            get
            {
                int channels = (this.MixerLine.Channels == 2 ? 2 : 1);
                WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetails(channels);
                WinApi.mixerGetControlDetails(this.MixerID, ref mcd, 0);
                int[] values = new int[channels];
                for (int i = 0; i < channels; i++)
                {
                    values[i] = Marshal.ReadInt32(mcd.paDetails, i * Helper.DWORD_Length);
                }
                Marshal.FreeHGlobal(mcd.paDetails);
                return values;
            }
            set
            {
                // A null array is ignored. Elements beyond the channel count are not written.
                if (value != null)
                {
                    int channels = (this.MixerLine.Channels == 2 ? 2 : 1);
                    WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetails(channels);
                    int valuesLength = value.Length;
                    for (int i = 0; i < channels; i++)
                    {
                        if (i < valuesLength)
                            Marshal.WriteInt32(mcd.paDetails, i * Helper.DWORD_Length, value[i]);
                    }
                    WinApi.mixerSetControlDetails(this.MixerID, ref mcd, 0);
                    Marshal.FreeHGlobal(mcd.paDetails);
                }
            }
        }
        #endregion

       

    }

    

    /// <summary>
    /// Pairs a `MIXERLINE` snapshot with the handle of the mixer it came from. That handle is used
    /// for every control query on the line.
    /// </summary>
    public class MixerLine
    {

        private  WinApi.MIXERLINE _mxl;
        private IntPtr _mixerID;
        #region Constructors
        internal MixerLine(WinApi.MIXERLINE mxl, IntPtr mixerID)
        {
            _mxl = mxl;
            _mixerID = mixerID;
        }
        #endregion


        #region [ Properties Region ]
        public int Channels
        {
            get
            {
                return (int)_mxl.cChannels;
            }
        }
        public int MixerLineID
        {
            get
            {
                return (int)_mxl.dwLineID;
            }
        }
        public string Name
        {
            get
            {
                return _mxl.szName;
            }
        }

        public override string ToString()
        {
            return _mxl.szName;
        }


        public string ShortName
        {
            get
            {
                return _mxl.szShortName;
            }
        }

        public IntPtr MixerID
        {
            get
            {
                return _mixerID;
            }
        }
        #endregion

        /// <summary>
        /// Chooses the wrapper class by exact control-type value; any other type becomes a
        /// `MixerBoolControl`.
        /// </summary>
        private MixerControl CreateMixerControl(WinApi.MIXERCONTROL mc)
        {
            if (mc.dwControlType == 0x50030001u)
            {
                return new MixerIntControl(this, mc);
            }
            else if (mc.dwControlType == 0x20010002u)
            {
                return new MixerMuteControl(this, mc);
            }
            else if (mc.dwControlType == 0x70010001u)
            {
                return new MixerListControl(this, mc);
            }
            else
                return new MixerBoolControl(this, mc);
        }

        /// <summary>
        /// On first access, fetches all controls in one `mixerGetLineControls` call into a buffer
        /// of `cControls` × `SizeOfMIXERCONTROL` bytes. The result is cached, so later accesses
        /// return the same array and the same control objects. A line with no controls gets an
        /// empty array without any native call. The buffer is freed even when the call throws.
        /// </summary>
        public MixerControl[] Controls
        {
            get
            {
                if (mcs == null)
                {
                    MixerControl[] result = new MixerControl[this._mxl.cControls];
                    if (_mxl.cControls > 0)
                    {
                        IntPtr pmxctrl = IntPtr.Zero;
                        WinApi.MIXERLINECONTROLS mlc = new WinApi.MIXERLINECONTROLS();
                        mlc.cbStruct = Helper.SizeOfMIXERLINECONTROLS;
                        int cbmxctrl = Helper.SizeOfMIXERCONTROL;
                        mlc.cbmxctrl = cbmxctrl;
                        mlc.dwLineID = _mxl.dwLineID;
                        mlc.cControls = _mxl.cControls;

                        pmxctrl = Marshal.AllocHGlobal(cbmxctrl * _mxl.cControls);
                        try
                        {
                            mlc.pamxctrl = pmxctrl;
                            Mixer.CheckMixerError(WinApi.mixerGetLineControls(this._mixerID, ref mlc, 0));
                            for (int i = 0; i < _mxl.cControls; i++)
                            {
                                // Control `i` starts at byte offset `i` × `cbmxctrl` in the
                                // returned array.
                                WinApi.MIXERCONTROL mc = (WinApi.MIXERCONTROL)Marshal.PtrToStructure(
                                         pmxctrl + (cbmxctrl * i), Helper.typeOfMIXERCONTROL);

                                MixerControl ctl = this.CreateMixerControl(mc);
                                result[i] = ctl;
                            }
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(pmxctrl);
                        }
                    }
                    mcs = result;
                }
                return mcs;
            }
        }

        private MixerControl[] mcs = null;

    }


    /// <summary>
    /// Created for control type 0x70010001u. Its value is the index of the selected item among
    /// `cMultipleItems` one-per-item flags.
    /// </summary>
    public class MixerListControl : MixerControl
    {
        #region Constructors
        internal MixerListControl(MixerLine mixerLine, WinApi.MIXERCONTROL mc)
            : base(mixerLine, mc)
        {
        }
        #endregion



        #region GetValue
        /// <summary>
        /// Returns the index of the first nonzero item flag, or -1 when none is set. For example,
        /// flags {0,0,1,0} give 2.
        /// </summary>
        protected override int GetValue()
        {
            WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetails();
            WinApi.mixerGetControlDetails(this.MixerID, ref mcd, 0);

            try
            {
                for (int i = 0; i < (long)mcd.dummyUnionName.cMultipleItems; i++)
                {
                    if (Marshal.ReadInt32(mcd.paDetails, i * 4) != 0)
                        return i;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(mcd.paDetails);
            }
            return -1;
        }
        #endregion

        #region GetMixerControlDetailsListText
        /// <summary>
        /// Sizes the buffer for one `LISTTEXT` entry per item on a single channel.
        /// </summary>
        private WinApi.MIXERCONTROLDETAILS GetMixerControlDetailsListText()
        {
            WinApi.MIXERCONTROLDETAILS mcd = new WinApi.MIXERCONTROLDETAILS();
            mcd.cbStruct = (uint)Helper.SizeOfMIXERCONTROLDETAILS;
            mcd.dwControlID = _mc.dwControlID;
            mcd.dummyUnionName.cMultipleItems = _mc.cMultipleItems;
            mcd.cChannels = 1;
            mcd.cbDetails = (uint)Helper.SizeOfMIXERCONTROLDETAILS_LISTTEXT;

            IntPtr ptrToValue = Marshal.AllocHGlobal((int)(mcd.cChannels * mcd.cbDetails * _mc.cMultipleItems));
            mcd.paDetails = ptrToValue;



            return mcd;
        }

        #endregion

        #region Lines
        /// <summary>
        /// The owning line is cast to `DestinationLine`, so a list control on any other kind of
        /// line throws `InvalidCastException`. Each list entry's `dwParam1` is matched to a source
        /// line's ID; entries with no match stay null. The array is built once and cached.
        /// </summary>
        public MixerLine[] Lines
        {
            get
            {
                if (_lines == null)
                {
                    MixerLine[] lines = ((DestinationLine)this.MixerLine).Sources;


                    WinApi.MIXERCONTROLDETAILS mcd = GetMcd();
                    _lines = new MixerLine[mcd.dummyUnionName.cMultipleItems];

                    for (int i = 0; i < (long)mcd.dummyUnionName.cMultipleItems; i++)
                    {
                        WinApi.MIXERCONTROLDETAILS_LISTTEXT lt = (WinApi.MIXERCONTROLDETAILS_LISTTEXT)Marshal.PtrToStructure(
                            mcd.paDetails + Helper.SizeOfMIXERCONTROLDETAILS_LISTTEXT * i, Helper.typeOfMIXERCONTROLDETAILS_LISTTEXT);
                        foreach (MixerLine line in lines)
                        {
                            if (line.MixerLineID == lt.dwParam1)
                            {
                                _lines[i] = line;
                                break;
                            }

                        }
                    }
                    Marshal.FreeHGlobal(mcd.paDetails);
                }

                return _lines;
            }
        }

        #endregion

        /// <summary>
        /// Fetches the item text entries using flag 1u. The caller must free `paDetails`.
        /// </summary>
        private WinApi.MIXERCONTROLDETAILS GetMcd()
        {
            WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetailsListText();
            WinApi.mixerGetControlDetails(this.MixerID, ref mcd, 1u);
            return mcd;
        }

        #region SetValue
        /// <summary>
        /// Writes 1 into the slot equal to `value` and 0 into all others. For example, `value` 1
        /// with 3 items gives {0,1,0`}`. A value outside 0 to items−1 clears every slot.
        /// </summary>
        protected override void SetValue(int value)
        {
            WinApi.MIXERCONTROLDETAILS mcd = GetMixerControlDetails();

            for (int i = 0; i < (long)mcd.dummyUnionName.cMultipleItems; i++)
            {
                Marshal.WriteInt32(mcd.paDetails, i * 4, i == value ? 1 : 0);
            }

            WinApi.mixerSetControlDetails(this.MixerID, ref mcd, 0x80000000u);
            Marshal.FreeHGlobal(mcd.paDetails);
        }
        #endregion

        #region GetMixerControlDetails
        /// <summary>
        /// One channel × `cMultipleItems` signed entries, to hold one flag per list item.
        /// </summary>
        private WinApi.MIXERCONTROLDETAILS GetMixerControlDetails()
        {
            WinApi.MIXERCONTROLDETAILS mcd = new WinApi.MIXERCONTROLDETAILS();
            mcd.cbStruct = (uint)Helper.SizeOfMIXERCONTROLDETAILS;
            mcd.dwControlID = _mc.dwControlID;
            mcd.dummyUnionName.cMultipleItems = _mc.cMultipleItems;
            mcd.cChannels = 1;
            mcd.cbDetails = (uint)Helper.SizeOfMIXERCONTROLDETAILS_SIGNED;
            IntPtr ptrToValue = Marshal.AllocHGlobal((int)(mcd.cChannels * mcd.cbDetails * _mc.cMultipleItems));
            mcd.paDetails = ptrToValue;

            return mcd;
        }

        #endregion

        private MixerLine[] _lines = null;
    }


    /// <summary>
    /// Created for control type 0x20010002u and behaves exactly like `MixerBoolControl`.
    /// </summary>
    public class MixerMuteControl : MixerBoolControl
    {
        #region Constructors

        internal MixerMuteControl( MixerLine mixerLine, WinApi.MIXERCONTROL mc)
            : base(mixerLine, mc)
        {

        }
        #endregion

    }
    /// <summary>
    /// A window built from default `CreateParams` that exists only to receive the mixer's
    /// notification messages. Control changes become `ControlChange` events with `WParam` as the
    /// mixer handle and `LParam` as the control id. Line changes are ignored, and every message is
    /// still passed to the base procedure.
    /// </summary>
    class MixerWindow : NativeWindow, IDisposable
    {
                public MixerWindow()
                    : base()
                {
                    CreateParams cp = new CreateParams();
                    CreateHandle(cp);


                }
                
                #region Dispose
                /// <summary>
                /// Destroys the handle only if one exists, so repeated calls do nothing.
                /// </summary>
                public void Dispose()
                {
                    // DestroyHandle
                    if (this.Handle != IntPtr.Zero)
                    {
                        DestroyHandle();
                    }
                }
                #endregion



                #region WndProc
                protected override void WndProc(ref Message m)
                {
                    switch (m.Msg)
                    {
                        #region MM_MIXM_CONTROL_CHANGE
                        case WinApi.MM_MIXM_CONTROL_CHANGE:
                            {
                                OnControlChange(m.WParam, m.LParam);
                                break;
                            }
                        #endregion
                        #region MM_MIXM_LINE_CHANGE
                        case WinApi.MM_MIXM_LINE_CHANGE:
                            {
                                break;
                            }
                        #endregion
                        default:
                            break;
                    }
                    base.WndProc(ref m);
                }
                #endregion

                #region OnMixerEvent

                public event Mixer.ControlChangeEventHandler ControlChange;
                protected virtual void OnControlChange(IntPtr mixerID, IntPtr controlID)
                {
                    if (ControlChange != null)
                    {
                        ControlChange(this, new ControlChangeEventArgs(mixerID, controlID));
                    }
                }
        #endregion
    }
}
