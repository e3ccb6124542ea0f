using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections;

namespace Dalretro.Audio {
	/// <summary>
	/// PlayerEx is a component for playing sound in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format.
	/// </summary>
	[System.CLSCompliant(true)]
	[ToolboxBitmap(typeof(PlayerEx), "Bitmap.PlayerEx.ico")]
	[Description("PlayerEx is a component for playing sound in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format.")]
	public class PlayerEx : System.ComponentModel.Component {
		/// <summary>
		/// Set to Closed by the constructor and updated by OpenPlayer, ClosePlayer, PausePlay and
		/// ResumePlay.
		/// </summary>
		private DeviceState _state;
		/// <summary>
		/// Get player name.
		/// </summary>
		/// <param name="index">Player index. The index ranges from 0 to one less than the number of devices.</param>
		/// <returns>Name of player.</returns>
		public static string GetPlayerName(int index) {
			WinApi.WaveOutCaps woc=new WinApi.WaveOutCaps();
			// The result code of the query is not checked.
			WinApi.waveOutGetDevCaps(index, ref woc, Helper.SizeOfWaveOutCaps);
			return woc.szPname;
		}

		/// <summary>
		/// Gets the number of audio players installed in system.
		/// </summary>
		[Description("Gets the number of audio players installed in system.")]
		public static int PlayerCount {
			get {return Dalretro.Audio.WinApi.waveOutGetNumDevs(); }
		}

		/// <summary>
		/// Gets the current player state.
		/// </summary>
		public DeviceState State {
			get {return _state;}
		}
		
		/// <summary>
		/// Zero whenever no device is open. GetPosition relies on this to return 0 without calling
		/// the driver.
		/// </summary>
		private int hwo=0;
		/// <summary>
		/// -1 becomes 0xFFFFFFFF when cast to uint in waveOutOpen, which is WAVE_MAPPER, so the
		/// system chooses the device.
		/// </summary>
		private int _PlayerID=-1;
		[Description("Gets or sets the current player. If -1 the system uses suitable player.")]
		[DefaultValue(-1)]
		public int PlayerID {
			set {_PlayerID=value;}
			get {return _PlayerID;}
		}
		#region AutoSizeBuffer

		private bool _AutoSizeBuffer=true;
		[Description("Gets or sets a value that indicates whether the PlayerEx automatically selects the buffer size.")]
		[DefaultValue(true)]
		public bool AutoSizeBuffer {
			get {return _AutoSizeBuffer;}
			set {_AutoSizeBuffer=value;}
		}

		#endregion
		/// <summary>
		/// Gets current playback position.
		/// </summary>
		/// <param name="time">Type of time format to use.</param>
		/// <returns>64-bit value containing the current playback position.</returns>
		public long GetPosition(TimeFormat time) {
			if (hwo==0) return 0;
			WinApi.MmTime mmt=new WinApi.MmTime();
			mmt.wType=time;
			CheckOutError(WinApi.waveOutGetPosition(hwo, ref mmt, Helper.SizeOfMmTime));
			// The driver may replace an unsupported time format with another one. The value is
			// then treated as a byte count and turned into milliseconds: for example, 176400 bytes
			// at 176400 bytes per second gives 1000.
			if (mmt.wType==time) return mmt.ms;
			WaveFormat wf=AudioCompressionManager.GetWaveFormat(_Format);
			return mmt.ms*1000/wf.nAvgBytesPerSec;
		}

		#region BufferSize

		private int _BufferSize=Helper.MinBuffer;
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
		#region Format

		private System.IntPtr _Format=System.IntPtr.Zero;
		/// <summary>
		/// Gets pointer to audio format.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets pointer to audio format.")]
		public IntPtr Format { 
			get {return _Format;}
		}

		#endregion
		#region PlayerWindow pw

		private PlayerWindow pw;

		#endregion

		/// <summary>
		/// The caller's format. Data passed to AddData or AddMixData arrives in this format.
		/// </summary>
		private IntPtr _oldFormat;
		/// <summary>
		/// When true, _Format is a PCM format and every added block is converted from _oldFormat to
		/// _Format before it is queued.
		/// </summary>
		private bool _convertToPcm;
		/// <summary>
		/// Open player for playing data.
		/// </summary>
		/// <param name="format">WAVEFORMATEX structure that identifies the format of the waveform-audio data to be sent to the output device.</param>
		public void OpenPlayer(System.IntPtr format) {
			// The public overload always plays through a PCM conversion.
			OpenPlayer(format, true);
		}

		private void OpenPlayer(System.IntPtr format, bool convertToPcm) {
			_convertToPcm=convertToPcm;
			_oldFormat=format;
            _Format = _convertToPcm ? AudioCompressionManager.GetCompatibleFormat(_oldFormat, AudioCompressionManager.PCM) : format;
			// Notifications arrive as messages to the PlayerWindow. With a specific device,
			// WAVE_MAPPED lets the mapper convert the format for that device.
			int flags=PlayerID==-1?Helper.CALLBACK_WINDOW:Helper.CALLBACK_WINDOW | Helper.WAVE_MAPPED;
			// The window and its handlers must exist before waveOutOpen, because its handle is the
			// callback target for the open, done and close messages.
			pw=new PlayerWindow();
			pw.Open+=new EventHandler(pw_Open);
			pw.Done+=new WinApi.HeaderEventHandler(pw_Done);
			pw.Close+=new EventHandler(pw_Close);
            CheckOutError(WinApi.waveOutOpen(ref hwo, (uint)_PlayerID, _Format, pw.Handle, IntPtr.Zero, flags));
			_state=DeviceState.Opened;
			// The buffer size is computed from the device format _Format, not the caller's format,
			// because the headers carry device-format data.
			_BufferSize=Helper.GetBufferSize(_Format, _AutoSizeBuffer, _BufferSize);
			for(int i=0;i<this.hdrArr.Length;i++) {
				// Each buffer is pinned so its address stays fixed while the device reads from it.
				byte[] wBuffer=new byte[_BufferSize];
				dataPtr[i]=GCHandle.Alloc(wBuffer, GCHandleType.Pinned);
				hdrArr[i].lpData = dataPtr[i].AddrOfPinnedObject();
				hdrArr[i].dwBufferLength = wBuffer.Length;
				// Headers are prepared once here and reused for every write. ClosePlayer
				// unprepares them.
				CheckOutError(WinApi.waveOutPrepareHeader(hwo, ref hdrArr[i], Helper.SizeOfWaveHdr));
			}		
		}

		private void pw_Open(object sender, EventArgs e) {
			OnOpen();
		}

		private void pw_Done(object sender, IntPtr hdrPtr) {
			WinApi.WaveHdr WaveHeader=(WinApi.WaveHdr) Marshal.PtrToStructure(hdrPtr, Helper.typeOfWaveHdr);
			// The played data is copied before AddBuffers refills the same pinned buffer with the
			// next block.
			byte[] arr=new byte[WaveHeader.dwBufferLength];
			Marshal.Copy(WaveHeader.lpData, arr, 0, WaveHeader.dwBufferLength);
			AddBuffers();
			OnDone(arr);
		}

		private void pw_Close(object sender, EventArgs e) {
			GC.Collect();
			OnClose();
		}

		private WinApi.WaveHdr[] hdrArr=new WinApi.WaveHdr[3];
		private System.Runtime.InteropServices.GCHandle[] hdlArr=new System.Runtime.InteropServices.GCHandle[3];
		private System.Runtime.InteropServices.GCHandle[] dataPtr=new System.Runtime.InteropServices.GCHandle[3];
		private void AddBuffers() {
			for(int i=0;i<hdrArr.Length;i++) {
			// Comparing with 1 works because WHDR_DONE is bit 0. A flags value of exactly 2 is
			// WHDR_PREPARED alone, meaning a header prepared in OpenPlayer but never written, so
			// the first calls fill all three headers.
			if ((hdrArr[i].dwFlags & Helper.WHDR_DONE) == 1 ||
				hdrArr[i].dwFlags == 2)
				WriteBuffer(i);
			}
		}

		/// <summary>
		/// The rest of the current queued block that has not yet been written to a header.
		/// </summary>
		private byte[] temp=new byte[0];
		private Queue _queue=new Queue();
		private void WriteBuffer(int i) {
			// When nothing is pending, or the next block is empty, the header is left unwritten
			// and stays available.
			if (temp.Length==0)
				if (_queue.Count>0) {
						temp=(byte[])_queue.Dequeue();
					if (temp.Length==0) return;
				} 
				else 
					return;
			 // _PlaybackRate is a percentage, so one buffer holds BufferSize * rate / 100 source
			 // bytes. With a 4000-byte buffer, rate 200 takes 8000 source bytes and rate 50 takes
			 // 2000.
			 if ((temp.Length*100/_PlaybackRate)<=_BufferSize) {	//if last buffer in data
				temp=ChangeSpeed(temp);			
				Marshal.Copy(temp, 0, hdrArr[i].lpData, temp.Length);
				hdrArr[i].dwBufferLength=temp.Length;
				temp=new byte[0];
			} else {
				int len=_BufferSize*_PlaybackRate/100;
				byte[] arr=new byte[len];
				Buffer.BlockCopy(temp, 0, arr, 0, len);
				arr=ChangeSpeed(arr);			
				// Exactly _BufferSize bytes are copied, so ChangeSpeed must return at least that
				// many bytes for len source bytes.
				Marshal.Copy(arr, 0, hdrArr[i].lpData, this._BufferSize);
				hdrArr[i].dwBufferLength=_BufferSize;
				byte[] newTemp=new byte[temp.Length-len];
				Buffer.BlockCopy(temp, len, newTemp, 0, temp.Length-len);
				temp=newTemp;
			}
			// The device owns the header from here until its done notification arrives.
			CheckOutError(WinApi.waveOutWrite(hwo, ref hdrArr[i], Helper.SizeOfWaveHdr));
		}

		/// <summary>
		/// At 100 the data is passed through without conversion.
		/// </summary>
		private byte[] ChangeSpeed(byte[] arr) {
			if (_PlaybackRate!=100)
				arr=AudioCompressionManager.ChangeSpeed(_Format, arr, _PlaybackRate);
			return arr;
		}
		
		#region StartPlay - can scheduling

		/// <summary>
		/// Schedules the next playback buffer.
		/// Only for scheduling mode. 
		/// </summary>
		public void StartPlay() {
			AddBuffers();
		}

		/// <summary>
		/// Adds array of data to player queue.
		/// Only for scheduling mode. 
		/// </summary>
		/// <param name="data">Data in System.Array type.</param>
		public void AddMixData(params byte[][] data) {
			int count=data.Length;
			byte[][] arr=new byte[count][];
			for(int i=0;i<count;i++)
				arr[i]=_convertToPcm?
					AudioCompressionManager.Convert(_oldFormat, _Format, data[i], false):
					data[i];
			WaveFormat wf=AudioCompressionManager.GetWaveFormat(_Format);
			// Mix is told whether the samples are 8-bit, because 8-bit and 16-bit PCM are stored
			// differently.
			byte[] mixData=AudioCompressionManager.Mix(wf.wBitsPerSample==8, arr);
			_queue.Enqueue(mixData);
			AddBuffers();
		}

		/// <summary>
		/// Adds array of data to player queue.
		/// </summary>
		/// <param name="data">Data in System.Array type.</param>
		public void AddData(byte[] data) {
			byte[] arr = _convertToPcm?
				AudioCompressionManager.Convert(_oldFormat, _Format, data, false):
				data;
			_queue.Enqueue(arr);
			AddBuffers();
		}

		#endregion
		#region OnOpen

		private EventHandler onOpen;
		/// <summary>
		/// Occurs when the player is opened.
		/// </summary>
		public event EventHandler Open {
			// Synchronized locks this instance while handlers are added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {onOpen+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {onOpen-=value;}
		}

		/// <summary>
		/// Raises the Open event.
		/// </summary>
		protected virtual void OnOpen() {
			if (onOpen!=null)
				onOpen(this, EventArgs.Empty);
		}

		#endregion

		#region OnClose

		private EventHandler onClose;
		/// <summary>
		/// Occurs when the player is closed.
		/// </summary>
		public event EventHandler Close {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {onClose+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {onClose-=value;}
		}

		/// <summary>
		/// Raises the Close event.
		/// </summary>
		protected virtual void OnClose() {
			if (onClose!=null)
				onClose(this, EventArgs.Empty);
		}

		#endregion

		#region OnDone

		/// <summary>
		/// Represents the method that will handle the Done event of a PlayerEx object.
		/// </summary>
		public delegate void DoneEventHandler(object sender, DoneEventArgs e);

		private DoneEventHandler onDone;
		/// <summary>
		/// Occurs when a waveform data block has been played.
		/// </summary>
		public event DoneEventHandler Done {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {onDone+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {onDone-=value;}
		}

		/// <summary>
		/// Raises the Done event.
		/// </summary>
		/// <param name="data">Data of played buffer.</param>
		protected virtual void OnDone(byte[] data) {
			if (onDone != null)
				onDone(this, new DoneEventArgs(data, IsPlayingEnd()));
		}

		#endregion
		#region IsPlayingEnd

		private bool IsPlayingEnd() {
			if (_queue.Count>0) return false;
			foreach (Dalretro.Audio.WinApi.WaveHdr hdr in hdrArr)
					if (hdr.dwFlags!=0 && (hdr.dwFlags&Helper.WHDR_DONE)!=Helper.WHDR_DONE) return false;
			return true;
		}

		#endregion

		#region CheckOutError

		internal static void CheckOutError(int err) {
			if (err!=0)
				throw new WaveOutException(err);
		}

		#endregion
		#region ClosePlayer

		/// <summary>
		/// Close player.
		/// </summary>
		public void ClosePlayer()
		{
			// Reset returns every pending buffer marked as done. Unprepare fails for headers the
			// device still holds, so the reset must come first.
			CheckOutError(WinApi.waveOutReset(hwo));
			_state=DeviceState.Stopped;
			for (int i=0;i<hdrArr.Length;i++) {
				CheckOutError(WinApi.waveOutUnprepareHeader(hwo, 
					ref hdrArr[i], Helper.SizeOfWaveHdr));
				dataPtr[i].Free();
			}
			CheckOutError(WinApi.waveOutClose(hwo));
			_state=DeviceState.Closed;
			// The pending remainder and all blocks still in _queue are discarded.
			temp=new byte[0];
			_queue.Clear();
            // Returning to 0 makes GetPosition report 0 after closing.
            hwo = 0;
		}

		#endregion
		#region Pause, Resume, ...

		/// <summary>
		/// Suspend playback.
		/// </summary>
		public void PausePlay() 
		{
			CheckOutError(WinApi.waveOutPause(hwo));
			_state=DeviceState.Paused;
		}

		/// <summary>
		/// Resume playback.
		/// </summary>
		public void ResumePlay() 
		{
			CheckOutError(WinApi.waveOutRestart(hwo));
			_state=DeviceState.InProgress;
		}

		#endregion

		#region Player properties

		/// <summary>
		/// Sets the volume level of the waveform-audio output device.
		/// </summary>
		/// <param name="leftVolume">Volume for the left Channel.</param>
		/// <param name="rightVolume">Volume for the right Channel.</param>
		public void SetVolume(int leftVolume, int rightVolume) {
			unchecked {
				// Each channel is clamped to 0..0xFFFF: for example, -5 becomes 0 and 70000
				// becomes 0xFFFF.
				ushort leftVol=(ushort) ((leftVolume<0)?0:((leftVolume>0xFFFF)?0xFFFF:leftVolume));
				ushort rightVol=(ushort) ((rightVolume<0)?0:((rightVolume>0xFFFF)?0xFFFF:rightVolume));
				// The low word holds the left channel and the high word the right: left 0x8000
				// with right 0xFFFF gives 0xFFFF8000.
				uint vol=(uint)((rightVol<<16) | leftVol);
				CheckOutError(WinApi.waveOutSetVolume(_PlayerID, vol));
			}
		}

		/// <summary>
		/// Gets the current volume level of the waveform-audio output device.
		/// </summary>
		/// <param name="leftVolume">Volume for the left Channel.</param>
		/// <param name="rightVolume">Volume for the right Channel.</param>
		public void GetVolume(ref int leftVolume, ref int rightVolume) {
			uint vol=0;
			CheckOutError(WinApi.waveOutGetVolume(_PlayerID, ref vol));
			// Splits the value with the same layout: bytes 0-1 are left and bytes 2-3 are right.
			byte[] arr=BitConverter.GetBytes(vol);
			leftVolume=BitConverter.ToUInt16(arr, 0);
			rightVolume=BitConverter.ToUInt16(arr, 2);
		}

		#endregion
		#region PlaybackRate
		
		/// <summary>
		/// Percentage of normal speed, where 100 is unchanged. WriteBuffer divides by it.
		/// </summary>
		private int _PlaybackRate;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PlaybackRate {
			get {return _PlaybackRate;}
			set {
				if (_PlaybackRate!=value)
					_PlaybackRate=value;
			}
		}
		#endregion

		/// <summary>
		/// When closed, the mixer is found from this component. Otherwise it is found from the open
		/// handle, and false marks an output handle where RecorderEx passes true.
		/// </summary>
		public int GetMixerNo() {
			return (_state==DeviceState.Closed)?
				Mixer.GetMixerNo(this):
				Mixer.GetMixerNo(this.hwo, false);
		}

		public PlayerEx() {
			// Must be 100 before any data is written, because WriteBuffer divides by it.
			_PlaybackRate=100;
			for(int i=0;i<hdrArr.Length;i++) {
				hdrArr[i]=new WinApi.WaveHdr();
				hdlArr[i]=System.Runtime.InteropServices.GCHandle.Alloc(
					hdrArr, System.Runtime.InteropServices.GCHandleType.Pinned
				);
			}
			_state=DeviceState.Closed;
		}

		protected override void Dispose(bool disposing) {
			for(int i=0;i<hdlArr.Length;i++)
				if (hdlArr[i].IsAllocated) hdlArr[i].Free();
			base.Dispose(disposing);
		}
	}
}
