using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Dalretro.Audio {
    /// <summary>
    /// RecorderEx is a component for sound recording in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format.
    /// </summary>
    [System.CLSCompliant(true)]
    [ToolboxBitmap(typeof(RecorderEx), "Bitmap.RecorderEx.ico")]
    [Description("RecorderEx is a component for sound recording in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format.")]
    public class RecorderEx : System.ComponentModel.Component {
        #region Constructors
        public RecorderEx() {
            wh1h = GCHandle.Alloc(wh1, GCHandleType.Pinned);
            wh2h = GCHandle.Alloc(wh2, GCHandleType.Pinned);
            wh3h = GCHandle.Alloc(wh3, GCHandleType.Pinned);
            this.stop = false;

            _state = DeviceState.Closed;
        }

        protected override void Dispose(bool disposing) {
            // The headers stay pinned for the recorder's life, as the driver may hold them while
            // recording.
            if (wh1h.IsAllocated) wh1h.Free();
            if (wh2h.IsAllocated) wh2h.Free();
            if (wh3h.IsAllocated) wh3h.Free();
            base.Dispose(disposing);
        }
        #endregion

        #region GetRecordPosition()

        /// <summary>
        /// Gets current recording position.
        /// </summary>
        /// <param name="time">Type of time format to use.</param>
        /// <returns>64-bit value containing the current recording position.</returns>
        public long GetPosition(TimeFormat time) {
            // Returns 0 when no device is open instead of calling the driver with a zero handle.
            if (this.hwi == 0)
                return 0;
            WinApi.MmTime mmt = new WinApi.MmTime();
            mmt.wType = time;
            CheckInError(WinApi.waveInGetPosition(this.hwi, ref mmt, Helper.SizeOfMmTime));
            // If the driver returned a different time format, the value is treated as bytes and
            // converted to milliseconds, as in PlayerEx.
            if (mmt.wType == time)
                return mmt.ms;

            WaveFormat wf = AudioCompressionManager.GetWaveFormat(_Format);
            return mmt.ms * 1000 / wf.nAvgBytesPerSec;
        }
        #endregion
        #region Recorder static object

        /// <summary>
		/// Gets the number of audio recorders installed in system.
		/// </summary>
		[Description("Gets the number of audio recorders installed in system.")]
		public static int RecorderCount {
			get {return Dalretro.Audio.WinApi.waveInGetNumDevs(); }
		}

		/// <summary>
		/// Get recorders name.
		/// </summary>
		/// <param name="index">Recorder number. The index ranges from 0 to one less than the number of devices.</param>
		/// <returns>Name of recorder.</returns>
		public static string GetRecorderName(int index) {
			WinApi.WaveInCaps wic=new WinApi.WaveInCaps();
			WinApi.waveInGetDevCaps(index, ref wic, Helper.SizeOfWaveInCaps);
			return wic.szPname;
		}
	
		#endregion

		#region FormatBytes

		/// <summary>
		/// Gets the format as byte array.
		/// </summary>
		/// <returns>Return the format as byte array.</returns>
		public byte[] FormatBytes() {
			return AudioCompressionManager.FormatBytes(this._Format);
		}
		#endregion

		#region OnOpen

		/// <summary>
		/// Raises the Open event.
		/// </summary>
		protected virtual void OnOpen() {
			// State becomes Opened before handlers run, so they see the opened device.
			_state=DeviceState.Opened;
			if (this.onOpen != null)
				this.onOpen(this, EventArgs.Empty);
		}

		#endregion
		#region OnClose

		/// <summary>
		/// Raises the Close event.
		/// </summary>
		protected virtual void OnClose() {
			// Returning to Closed makes the next StartRecord allocate buffers and open the device
			// again.
			_state=DeviceState.Closed;
			if (this.onClose != null)
				this.onClose(this, EventArgs.Empty);
		}

		#endregion

		#region OnData

		/// <summary>
		/// Raises the Data event.
		/// </summary>
		/// <param name="data">Data of buffer.</param>
		protected virtual void OnData(byte[] data) {
			if (this.onData != null)
				this.onData(this, new DataEventArgs(data));
		}

		#endregion

		#region RecordData

		private void RecordData(ref WinApi.WaveHdr aHeader) {
			// Once StopRecord has set stop, returned buffers are not queued again, so the reset
			// can give back all of them.
			if (!stop)
				CheckInError(WinApi.waveInAddBuffer(hwi, ref aHeader, Helper.SizeOfWaveHdr));
		}

		#endregion

		#region CheckInError

		internal static void CheckInError(int err) {
			if (err != 0)
				throw new WaveInException(err);
		}

		#endregion

		#region Fields

		private const int MinBuffer = 4000;
		// Each header sits in a one-element array that the constructor pins, so the address the
		// driver holds from prepare to unprepare, and writes its flags to, does not move.
		private WinApi.WaveHdr[] wh1 = new WinApi.WaveHdr[1], wh2= new WinApi.WaveHdr[1], wh3=new WinApi.WaveHdr[1];
		private GCHandle wh1h, wh2h, wh3h;
		private int hwi=0;
		private GCHandle WaveData1, WaveData2, WaveData3;
		private GCHandle recRef;
		private bool stop;
		/// <summary>
		/// Size of each of the three buffers. It is fixed when StartRecord opens the device.
		/// </summary>
		private int WaveDataLength=0;
		private EventHandler onOpen;
		private EventHandler onClose;
		private DataEventHandler onData;

		#endregion

		#region RecorderWindow rw

		private RecorderWindow rw;

		#endregion

		#region Format

		private System.IntPtr _Format=System.IntPtr.Zero;
		/// <summary>
		/// Gets or sets the recording format.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets and sets pointer to audio format.")]
		public IntPtr Format { 
			get {return _Format;}
			set {_Format = value;}
		}

		#endregion

		#region StopRecord

		/// <summary>
		/// Stop record.
		/// </summary>
		public void StopRecord() {
			// Set first so that Data notifications caused by the reset do not queue the buffers
			// again.
			this.stop=true;

			// Reset returns all queued buffers. Unprepare fails for buffers the device still
			// holds.
			CheckInError(WinApi.waveInReset(hwi));
			_state=DeviceState.Stopped;

            CheckInError(WinApi.waveInUnprepareHeader(hwi, ref wh1[0], Helper.SizeOfWaveHdr));
			// Each data buffer is unpinned only after its header is unprepared, when the device no
			// longer refers to it.
			WaveData1.Free();
            CheckInError(WinApi.waveInUnprepareHeader(hwi, ref wh2[0], Helper.SizeOfWaveHdr));
			WaveData2.Free();
            CheckInError(WinApi.waveInUnprepareHeader(hwi, ref wh3[0], Helper.SizeOfWaveHdr));
			WaveData3.Free();

			CheckInError(WinApi.waveInClose(hwi));
			recRef.Free();
            // Returning to 0 makes GetPosition report 0 after stopping.
            hwi = 0;

			GC.SuppressFinalize(this);
		}
		#endregion
		#region BufferSize

		private int _BufferSize=MinBuffer;
		/// <summary>
		/// Gets or sets the recorder buffer size.
		/// </summary>
		[Description("Gets or sets the recorder buffer size.")]
		[DefaultValue(4000)]
		public int BufferSize {
			get {return _BufferSize;}
			set {_BufferSize=value;}
		}

		#endregion
		#region AutoSizeBuffer

		private bool _AutoSizeBuffer=true;
		[Description("Gets or sets a value that indicates whether the RecorderEx automatically selects the buffer size.")]
		[DefaultValue(true)]
		public bool AutoSizeBuffer {
			get {return _AutoSizeBuffer;}
			set {_AutoSizeBuffer=value;}
		}

		#endregion

		#region PauseRecord

		/// <summary>
		/// Pause record.
		/// </summary>
		public void PauseRecord() {
			// waveInStop leaves the buffers prepared. StartRecord from Paused skips setup and only
			// calls waveInStart.
			CheckInError(WinApi.waveInStop(hwi));
			_state=DeviceState.Paused;
		}

		#endregion
		#region StartRecord
		
		/// <summary>
		/// Start record.
		/// </summary>
		public void StartRecord() {
			// Setup runs only from Closed. From any other state, only waveInStart is called on the
			// existing handle.
			if (_state==DeviceState.Closed) {
				WaveDataLength=Helper.GetBufferSize(_Format, _AutoSizeBuffer, _BufferSize);
				stop=false;
				// Three pinned buffers keep the device supplied while one is being handed to the
				// Data event. StopRecord frees them.
				WaveData1 = GCHandle.Alloc(new byte[WaveDataLength], GCHandleType.Pinned);
				WaveData2 = GCHandle.Alloc(new byte[WaveDataLength], GCHandleType.Pinned);
				WaveData3 = GCHandle.Alloc(new byte[WaveDataLength], GCHandleType.Pinned);
				// The window receives the device notifications, so it and its handlers must exist
				// before waveInOpen.
				rw = new RecorderWindow();
				rw.Close+=new EventHandler(rw_Close);
				rw.Open+=new EventHandler(rw_Open);
				rw.Data+=new WinApi.HeaderEventHandler(rw_Data);
				recRef = System.Runtime.InteropServices.GCHandle.Alloc(this);
				// A RecorderID of -1 becomes 0xFFFFFFFF (WAVE_MAPPER) when cast to uint below.
				int flags=RecorderID==-1?Helper.CALLBACK_WINDOW:Helper.CALLBACK_WINDOW | Helper.WAVE_MAPPED;
				CheckInError(WinApi.waveInOpen(ref hwi, (uint)RecorderID, _Format, rw.Handle, recRef, flags));
				// Raised directly once the open succeeds. The window's open notification is
				// ignored in rw_Open.
				OnOpen();

				wh1[0].lpData = WaveData1.AddrOfPinnedObject();
				wh1[0].dwBufferLength = WaveDataLength;
				wh1[0].dwUser = IntPtr.Zero;
				// Flags are cleared before preparing, as prepare expects.
				wh1[0].dwFlags = 0;

				wh2[0].lpData = WaveData2.AddrOfPinnedObject();
				wh2[0].dwBufferLength = WaveDataLength;
				wh2[0].dwUser = IntPtr.Zero;
				wh2[0].dwFlags = 0;

				wh3[0].lpData = WaveData3.AddrOfPinnedObject();
				wh3[0].dwBufferLength = WaveDataLength;
				wh3[0].dwUser = IntPtr.Zero;
				wh3[0].dwFlags = 0;

				// All three buffers are prepared and queued before waveInStart so the device has
				// somewhere to write from the first sample.
				CheckInError(WinApi.waveInPrepareHeader(hwi, ref wh1[0], Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInPrepareHeader(hwi, ref wh2[0], Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInPrepareHeader(hwi, ref wh3[0], Helper.SizeOfWaveHdr));

				CheckInError(WinApi.waveInAddBuffer(hwi, ref wh1[0], Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInAddBuffer(hwi, ref wh2[0], Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInAddBuffer(hwi, ref wh3[0], Helper.SizeOfWaveHdr));
				
			}
			CheckInError(WinApi.waveInStart(hwi));
			_state=DeviceState.InProgress;
		}

		#endregion
		#region rw_Data

		private void rw_Data(object sender, IntPtr hdrPtr) {
			WinApi.WaveHdr WaveHeader=(WinApi.WaveHdr) Marshal.PtrToStructure(hdrPtr, Helper.typeOfWaveHdr);
			// The data reaches the Data event before any buffer is queued again, since the device
			// would overwrite the same memory.
			WriteData(ref WaveHeader);
			if (stop) return;
			// Comparing with 1 works because WHDR_DONE is bit 0.
			if ((wh1[0].dwFlags & Helper.WHDR_DONE) == 1)
				RecordData(ref wh1[0]);
			if ((wh2[0].dwFlags & Helper.WHDR_DONE) == 1)
				RecordData(ref wh2[0]);
			if ((wh3[0].dwFlags & Helper.WHDR_DONE) == 1)
				RecordData(ref wh3[0]);
		}

		#endregion
		#region WriteData

		/// <summary>
		/// Passes the recorded data of a buffer to the Data event.
		/// </summary>
		/// <param name="header">Header of the recorded buffer.</param>
		private void WriteData(ref WinApi.WaveHdr header) {
			// The number of bytes recorded can be smaller than the buffer, as with a buffer
			// returned early by stop or reset. Empty buffers raise no Data event.
			int length=header.dwBytesRecorded;
			if (length>0) {
				byte[] arr=new byte[length];	
				Marshal.Copy(header.lpData, arr, 0, length);
				OnData(arr);
			}
		}

		#endregion

		#region Open

		/// <summary>
		/// Occurs when the recorder is opened.
		/// </summary>
		public event EventHandler Open {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {this.onOpen = (EventHandler) Delegate.Combine(this.onOpen, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {this.onOpen= (EventHandler) Delegate.Remove(this.onOpen, value); }
		}

		private void rw_Open(object sender, EventArgs e) {
		}

		#endregion
		#region Close

		/// <summary>
		/// Occurs when the recorder is closed.
		/// </summary>
		public event EventHandler Close {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {this.onClose = (EventHandler) Delegate.Combine(this.onClose, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {this.onClose= (EventHandler) Delegate.Remove(this.onClose, value); }
		}

		private void rw_Close(object sender, EventArgs e) {
			this.OnClose();
		}

		#endregion
		#region Data

		public delegate void DataEventHandler(object sender, DataEventArgs e);

		/// <summary>
		/// Occurs when recording data is available.
		/// </summary>
		public event DataEventHandler Data {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {this.onData = (DataEventHandler) Delegate.Combine(this.onData, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {this.onData= (DataEventHandler) Delegate.Remove(this.onData, value); }
		}

		#endregion

		#region State
		private DeviceState _state;
		public DeviceState State {
			get {return _state;}
		}
		#endregion

		#region RecorderID

		/// <summary>
		/// -1 becomes 0xFFFFFFFF (WAVE_MAPPER) when cast to uint in waveInOpen.
		/// </summary>
		private int _RecorderID=-1;
		/// <summary>
		/// Gets or sets the current recorder. If -1 the system uses suitable recorder.
		/// </summary>
		[Description("Gets or sets the current recorder. If -1 the system uses suitable recorder.")]
		[DefaultValue(-1)]
		public int RecorderID {
			set {_RecorderID=value;}
			get {return _RecorderID;}
		}

		#endregion

		public int GetMixerNo() {
            return (this._state == DeviceState.Closed) ?
                Mixer.GetMixerNo(this) :
                Mixer.GetMixerNo(this.hwi, true);
		}
	}
}
