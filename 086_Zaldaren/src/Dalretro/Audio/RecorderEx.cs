/*
 * Records from a waveIn device into three pinned buffers that take turns. StartRecord opens the
 * device, with a callback function in console mode or a hidden RecorderWindow otherwise, then
 * prepares and queues all three headers and starts. Each WIM_DATA copies the recorded bytes,
 * raises Data and requeues every header the driver has marked done. When Format is MPEG Layer-3,
 * the device records in a compatible PCM format, and each chunk passes through an AcmConverter
 * built from the two formats before Data is raised. The stop flag, hwi and _state are shared
 * between the public calls and the callbacks.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Dalretro.Audio {
	///<summary>RecorderEx is a component for sound recording in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10,  Windows Media Audio V2, MPEG Layer-3 (mp3) and other   wave file format.</summary>
	[Description("RecorderEx is a component for sound recording in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format.")]
	[ToolboxBitmap(typeof(RecorderEx), "Bitmap.RecorderEx.ico")]
	public class RecorderEx : System.ComponentModel.Component {
		/// <summary>
		/// Chosen in the constructor; it decides whether StartRecord opens the device with a
		/// callback function or with a window handle.
		/// </summary>
		private bool _isConsole;

		private GCHandle wh1h;
		private GCHandle wh2h;
		private GCHandle wh3h;
		/// <summary>
		/// Device handle, or IntPtr.Zero when no device is open; GetPosition then returns 0 and
		/// StartRecord does a full setup.
		/// </summary>
		private IntPtr hwi = IntPtr.Zero;
		/// <summary>
		/// Pinned byte buffers of WaveDataLength bytes whose addresses go into the headers' lpData;
		/// StartRecord allocates them and StopRecord frees them.
		/// </summary>
		private GCHandle WaveData1;
		private GCHandle WaveData2;
		private GCHandle WaveData3;
		/// <summary>
		/// Set by StopRecord before waveInReset so that buffers handed back during the reset are
		/// not queued again; StartRecord clears it.
		/// </summary>
		private bool stop;

		private int WaveDataLength;
		private int bufferSizeInMS = Helper.BufferSizeInMS;
		private bool _convertToPcm;
		private IntPtr _pcmFormat;
		private AcmConverter _ac;
		private RecorderWindow rw;
		/// <summary>
		/// Kept in a field so the delegate stays reachable while native code holds the callback
		/// pointer.
		/// </summary>
		private WinApi.waveInProc m_BufferProc;
		/// <summary>
		/// Passed to waveInOpen as the user value in console mode; StopRecord frees it.
		/// </summary>
		private GCHandle gcThis;

		public int GetMixerNo() {
			// A closed recorder is looked up through the component; an open one through its device
			// handle.
			return (State == DeviceState.Closed) ? Mixer.GetMixerNo(this) : Mixer.GetMixerNo(hwi, true);
		}

		/// <summary>
		/// Read only during the full setup in StartRecord, so a change takes effect the next time a
		/// device is opened.
		/// </summary>
		public int BufferSizeInMS {
			get { 
				return bufferSizeInMS; 
			}
			set { 
				bufferSizeInMS = value; 
			}
		}

		private WinApi.WaveHdr wh1 = new WinApi.WaveHdr();
		private WinApi.WaveHdr wh2 = new WinApi.WaveHdr();
		private WinApi.WaveHdr wh3 = new WinApi.WaveHdr();
		private IntPtr _Format = IntPtr.Zero;
		private int _BufferSize = Helper.MinBuffer;
		private int _RecorderID = -1;

		public RecorderEx() : this(false){
		}

		/// <summary>
		/// Pins the three headers once; they stay pinned until Dispose.
		/// </summary>
		public RecorderEx(bool isConsole) {
			wh1h = GCHandle.Alloc(wh1, GCHandleType.Pinned);
			wh2h = GCHandle.Alloc(wh2, GCHandleType.Pinned);
			wh3h = GCHandle.Alloc(wh3, GCHandleType.Pinned);
			stop = false;
			_state = DeviceState.Closed;
			_isConsole = isConsole;
		}

		/// <summary>
		/// If the driver reports a different time type than asked, the value is taken as bytes and
		/// turned into ms with the recorded format's byte rate: 16000 bytes at 8000 bytes per
		/// second give 2000.
		/// </summary>
		public long GetPosition(TimeFormat time) {
			if(hwi == IntPtr.Zero) return 0;
			
			WinApi.MmTime mTime = new WinApi.MmTime();
			mTime.wType = time;
			CheckInError(WinApi.waveInGetPosition(hwi, ref mTime, Helper.SizeOfMmTime));
			if(mTime.wType == time) {
				return mTime.ms;
			}
			else {
				// The PCM format is used when converting, because that is what the device records
				// in.
				WaveFormat f = AudioCompressionManager.GetWaveFormat(_convertToPcm ? _pcmFormat : _Format);
				return mTime.ms * 1000L / f.nAvgBytesPerSec;
			}
		}

		[Description("Gets the number of audio recorders installed in system.")]
		public static int RecorderCount {
			get {
				return WinApi.waveInGetNumDevs();
			}
		}

		public static string GetRecorderName(int index) {
			WinApi.WaveInCaps pwoc = new WinApi.WaveInCaps();
			WinApi.waveInGetDevCaps(index, ref pwoc, Helper.SizeOfWaveInCaps);
			return pwoc.szPname;
		}

		public byte[] FormatBytes() {
			return AudioCompressionManager.FormatBytes(_Format);
		}

		protected virtual void OnOpen() {
			_state = DeviceState.Opened;
			if(Open != null) Open(this, EventArgs.Empty);
		}

		/// <summary>
		/// Disposes the converter after the Close event, so handlers can still see the converter
		/// state.
		/// </summary>
		protected virtual void OnClose() {
			_state = DeviceState.Closed;
			if(Close != null) Close(this, EventArgs.Empty);

			CloseAcmConvert();
		}

		/// <summary>
		/// Conversion runs only when Data has a subscriber; otherwise the chunk is dropped.
		/// </summary>
		protected virtual void OnData(byte[] data) {
			if(Data != null) {
				byte[] newData = _convertToPcm ? _ac.Convert(data) : data;
				Data(this, new DataEventArgs(newData));
			}
		}

		/// <summary>
		/// Hands the header back to the driver; does nothing once stop is set.
		/// </summary>
		void RecordData(ref WinApi.WaveHdr aHeader) {
			if(stop) return;
			CheckInError(WinApi.waveInAddBuffer(hwi, aHeader, Helper.SizeOfWaveHdr));
		}

		/// <summary>
		/// Any result other than MMSYSERR_NOERROR becomes a WaveInException carrying the code.
		/// </summary>
		internal static void CheckInError(int err) {
			if(err == WinApi.MMSYSERR_NOERROR) return; 
			throw new WaveInException(err);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Gets and sets pointer to audio format.")]
		public IntPtr Format {
			get {
				return _Format;
			}
			// Must be set before StartRecord. An MP3 tag switches on conversion, derives the PCM
			// recording format and drops any old converter so StartRecord builds one for the new
			// pair.
			set {
				_Format = value;
				WaveFormat f = AudioCompressionManager.GetWaveFormat(_Format);
				_convertToPcm = (f.wFormatTag == (ushort) Helper.Format.WAVE_FORMAT_MPEGLAYER3);
				if(_convertToPcm) {
					_pcmFormat = AudioCompressionManager.GetCompatibleFormat(_Format, Helper.Format.WAVE_FORMAT_PCM);
					if(_ac != null) {
						_ac.Close();
						_ac = null;
					}
				}
			}
		}

		/// <summary>
		/// StopRecord calls GC.SuppressFinalize, so this runs only for recorders never stopped.
		/// </summary>
		~RecorderEx(){
			CloseAcmConvert();
		}

		/// <summary>
		/// The headers stay pinned for the recorder's life, as the driver may hold them while
		/// recording.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The IsAllocated checks let Dispose run more than once.
			if(wh1h.IsAllocated) wh1h.Free();
			if(wh2h.IsAllocated) wh2h.Free();
			if(wh3h.IsAllocated) wh3h.Free();
			base.Dispose(disposing);
		}

		private void CloseAcmConvert() {
			if(_convertToPcm) {
				if(_ac != null) {
					_ac.Close();
					_ac = null;
				}
			}
		}

		/// <summary>
		/// Order matters: stop first, then waveInReset returns the pending buffers, each header is
		/// unprepared before its buffer is unpinned, the device is closed, and hwi is zeroed so the
		/// next StartRecord does a full setup.
		/// </summary>
		public void StopRecord() {
			stop = true;
			CheckInError(WinApi.waveInReset(hwi));
			_state = DeviceState.Stopped;
			CheckInError(WinApi.waveInUnprepareHeader(hwi, wh1, Helper.SizeOfWaveHdr));
			WaveData1.Free();
			CheckInError(WinApi.waveInUnprepareHeader(hwi, wh2, Helper.SizeOfWaveHdr));
			WaveData2.Free();
			CheckInError(WinApi.waveInUnprepareHeader(hwi, wh3, Helper.SizeOfWaveHdr));
			WaveData3.Free();
			CheckInError(WinApi.waveInClose(hwi));
			if(gcThis.IsAllocated) gcThis.Free();
			hwi = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// waveInStop keeps the device open, so a later StartRecord skips setup and only calls
		/// waveInStart.
		/// </summary>
		public void PauseRecord() {
			CheckInError(WinApi.waveInStop(hwi));
			_state = DeviceState.Paused;
		}

		/// <summary>
		/// Console-mode callback; runs on a thread chosen by the driver, and WIM_OPEN is ignored.
		/// </summary>
		void WaveInProc(IntPtr hdrvr, int uMsg, GCHandle dwUser, 
			WinApi.WaveHdr wavhdr, IntPtr dwParam2){
			switch(uMsg){
				case WinApi.WIM_DATA:
					ProcData(ref wavhdr);
					break;
				case WinApi.WIM_CLOSE:
					OnClose();
					break;
			} 
		}

		/// <summary>
		/// Copies the returned header's data first, then requeues each of the three headers whose
		/// DONE flag is set.
		/// </summary>
		void ProcData(ref WinApi.WaveHdr header) {
			WriteData(ref header);
			if(stop) return;
			if((wh1.dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE) {
				RecordData(ref wh1);
			}
			if((wh2.dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE) {
				RecordData(ref wh2);
			}
			if((wh3.dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE) {
				RecordData(ref wh3);
			}
		}

		/// <summary>
		/// Full setup happens from the Closed state or when no device is open. Every other state
		/// goes straight to waveInStart.
		/// </summary>
		public void StartRecord() {
			if(State == DeviceState.Closed || hwi == IntPtr.Zero) {
				IntPtr fmt = _convertToPcm ? _pcmFormat : _Format;
				if(_convertToPcm) {
					if(_ac == null) {
						_ac = new AcmConverter(_pcmFormat, _Format, false);
					}
				}
				// Buffer length is derived from the format actually opened and the BufferSizeInMS
				// setting.
				WaveDataLength = Helper.GetBufferSizeInMs(fmt, bufferSizeInMS);
				stop = false;
				WaveData1 = GCHandle.Alloc(new byte[WaveDataLength], GCHandleType.Pinned);
				WaveData2 = GCHandle.Alloc(new byte[WaveDataLength], GCHandleType.Pinned);
				WaveData3 = GCHandle.Alloc(new byte[WaveDataLength], GCHandleType.Pinned);
				if(_isConsole) {
					gcThis  = GCHandle.Alloc(this);
					m_BufferProc = new WinApi.waveInProc(this.WaveInProc);
					int f = (_RecorderID == -1 ?
						WinApi.CALLBACK_FUNCTION :
						WinApi.CALLBACK_FUNCTION | WinApi.WAVE_MAPPED);
					uint recorderID = (uint) _RecorderID;
					CheckInError(WinApi.waveInOpen(ref hwi,
						recorderID,
						fmt,
						m_BufferProc,
						gcThis,
						f));
				}
				else {
					// A previous window is unhooked and disposed so its handlers cannot fire for
					// the new device.
					if(rw != null) {
						rw.Close -= new EventHandler(rw_Close);
						rw.Open -= new EventHandler(rw_Open);
						rw.Data -= new WinApi.HeaderEventHandler(rw_Data);
						rw.Dispose();
					}
					rw = new RecorderWindow();
					rw.Close +=new EventHandler(rw_Close);
					rw.Open +=new EventHandler(rw_Open);
					rw.Data += new WinApi.HeaderEventHandler(rw_Data);
					// With RecorderID -1 the plain flag is used; any other ID adds WAVE_MAPPED.
					int f = (_RecorderID == -1 ?
						WinApi.CALLBACK_WINDOW : 
						WinApi.CALLBACK_WINDOW | WinApi.WAVE_MAPPED);
					uint recorderID = (uint) _RecorderID;
					CheckInError(WinApi.waveInOpen(ref
						hwi,
						recorderID,
						fmt,
						rw.Handle,
						IntPtr.Zero,
						f));
				}
				// Raised right after waveInOpen succeeds, before the headers are queued.
				OnOpen();
				wh1.lpData = WaveData1.AddrOfPinnedObject();
				wh1.dwBufferLength = WaveDataLength;
				wh1.dwUser = IntPtr.Zero;
				wh1.dwFlags = 0;
				wh2.lpData = WaveData2.AddrOfPinnedObject();
				wh2.dwBufferLength = WaveDataLength;
				wh2.dwUser = IntPtr.Zero;
				wh2.dwFlags = 0;
				wh3.lpData = WaveData3.AddrOfPinnedObject();
				wh3.dwBufferLength = WaveDataLength;
				wh3.dwUser = IntPtr.Zero;
				wh3.dwFlags = 0;
				// All three headers are prepared before any is queued, and waveInStart is called
				// only after all are queued.
				CheckInError(WinApi.waveInPrepareHeader(hwi, wh1, Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInPrepareHeader(hwi, wh2, Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInPrepareHeader(hwi, wh3, Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInAddBuffer(hwi, wh1, Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInAddBuffer(hwi, wh2, Helper.SizeOfWaveHdr));
				CheckInError(WinApi.waveInAddBuffer(hwi, wh3, Helper.SizeOfWaveHdr));
			}
			CheckInError(WinApi.waveInStart(hwi));
			_state = DeviceState.InProgress;
		}

		/// <summary>
		/// lParam carries a pointer to the returned header, which is marshalled into a managed copy
		/// before reading.
		/// </summary>
		void rw_Data(object sender, IntPtr hdrPtr) {
			WinApi.WaveHdr header = (WinApi.WaveHdr) Marshal.PtrToStructure(hdrPtr, Helper.typeOfWaveHdr);
			WriteData(ref header);
			if(stop) return;
			if((wh1.dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE) {
				RecordData(ref wh1);
			}
			if((wh2.dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE) {
				RecordData(ref wh2);
			}
			if((wh3.dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE) {
				RecordData(ref wh3);
			}
		}

		/// <summary>
		/// Headers returned with zero bytes, as can happen after a reset, raise no Data event.
		/// </summary>
		void WriteData(ref WinApi.WaveHdr header) {
			int count = header.dwBytesRecorded;
			if(count > 0) {
				byte[] data = new byte[count];
				Marshal.Copy(header.lpData, data, 0, count);
				OnData(data);
			}
		}

		/// <summary>
		/// Open is already raised synchronously from StartRecord, so WIM_OPEN needs no handling
		/// here.
		/// </summary>
		void rw_Open(object sender, EventArgs e) {
		}

		void rw_Close(object sender, EventArgs e) {
			OnClose();
		}

		public DeviceState State {
			get { 
				return _state; 
			}
		}
		private DeviceState _state;

		[DefaultValue(-1)]
		[Description("Gets or sets the current recorder. If -1 the system uses suitable recorder.")]
		public int RecorderID {
			get { return _RecorderID; }
			set { _RecorderID = value; }
		}

		public event EventHandler Open;

		public event EventHandler Close;

		public delegate void DataEventHandler(object sender, DataEventArgs e);

		public event DataEventHandler Data;
	}

	/// <summary>
	/// Hidden native window that receives the waveIn messages in non-console mode and forwards each
	/// as an event, passing every message on to base.WndProc.
	/// </summary>
	internal class RecorderWindow : NativeWindow, IDisposable{
		public event EventHandler Open;
		public event EventHandler Close;
		public event WinApi.HeaderEventHandler Data;

		protected virtual void OnOpen() {
			if(Open != null) Open(this, EventArgs.Empty);
		}

		protected virtual void OnClose() {
			if(Close != null) Close(this, EventArgs.Empty);
		}

		protected virtual void OnData(IntPtr headerPtr) {
			if(Data != null) Data(this, headerPtr);
		}

		/// <summary>
		/// Default CreateParams are enough; only the handle is needed, as the target for waveIn
		/// messages.
		/// </summary>
		internal RecorderWindow() {
			CreateParams cp = new CreateParams();
			CreateHandle(cp);
		}

		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
				case WinApi.WIM_OPEN:
					OnOpen();
					break;
				case WinApi.WIM_CLOSE:
					OnClose();
					break;
				case WinApi.WIM_DATA:
					OnData(m.LParam);
					break;
			}
			base.WndProc(ref m);
		}

		public void Dispose() {
			if(Handle != IntPtr.Zero)
				DestroyHandle();
		}
	}
}
