using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Dalretro.Audio
{
	/// <summary>
	/// PlayerEx is a component for playing sound in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format.
	/// </summary>
	[Description("PlayerEx is a component for playing sound in PCM, IMA ADPCM, Microsoft ADPCM, CCITT A-Law, CCITT u-Law, GSM 6.10, Windows Media Audio V2, MPEG Layer-3 (mp3) and other wave file format."),
	System.Drawing.ToolboxBitmap(typeof(PlayerEx), "Bitmap.PlayerEx.ico")]
	public class PlayerEx: Component
	{
		bool _isConsole;
		DeviceState _state;
		IntPtr hwo;	
		WinApi.waveOutProc outProc;
		PlayerWindow pw;
		IntPtr _oldFormat;
		bool _convertToPcm;
		AcmConverter ac;
		
		/// <summary>
		/// Obtains the product name of an audio player installed in system.
		/// </summary>
		/// <param name="index">Player index.</param>
		/// <returns>Product name of an audio player installed in system.</returns>
		public static string GetPlayerName(int index)
		{
			WinApi.WaveOutCaps caps;
			caps = new WinApi.WaveOutCaps();
			WinApi.waveOutGetDevCaps(index, ref caps, Helper.SizeOfWaveOutCaps);
			return caps.szPname;

		}
		
		/// <summary>
		/// Gets the number of audio players installed in system.
		/// </summary>
		[Description("Gets the number of audio players installed in system.")]
		public static int PlayerCount
		{
			get
			{
				return WinApi.waveOutGetNumDevs();
			}
		}

		/// <summary>
		/// Only read by OpenPlayer, so a change takes effect on the next open.
		/// </summary>
		public int BufferSizeInMS
		{
			set
			{
				this.bufferSizeInMS = value;
			}
			
			get
			{
				return this.bufferSizeInMS;
			}
		}
		int bufferSizeInMS = Helper.BufferSizeInMS;
		
		/// <summary>
		/// Initializes a new instance of the PlayerEx class.
		/// </summary>
		public PlayerEx(): this(false)
		{}
		
		/// <summary>
		/// -1 is the wave mapper, which lets the system choose a device.
		/// </summary>
		IntPtr _PlayerID = (IntPtr)(-1);
		int _BufferSize =  Helper.MinBuffer;
		IntPtr _Format = IntPtr.Zero;
		int volumeScale = 100;
		byte[] temp  = new byte[0];
		System.Collections.Queue _queue = new System.Collections.Queue();

		/// <summary>
		/// Three buffers rotate through the device. A header is refilled once the driver marks it
		/// done.
		/// </summary>
		WinApi.WaveHdr[] hdrArr = new WinApi.WaveHdr[3];
		System.Runtime.InteropServices.GCHandle[] hdlArr = new System.Runtime.InteropServices.GCHandle[3];
		System.Runtime.InteropServices.GCHandle[] dataPtr = new System.Runtime.InteropServices.GCHandle[3];
		
		/// <summary>
		/// Initializes a new instance of the PlayerEx class.
		/// </summary>
		public PlayerEx(bool isConsole)
		{
			for (int i = 0; i < hdrArr.Length; i++)
			{
				hdrArr[i] = new WinApi.WaveHdr();
				hdlArr[i] = System.Runtime.InteropServices.GCHandle.Alloc(hdrArr[i], System.Runtime.InteropServices.GCHandleType.Pinned);
			}
			_state = DeviceState.Closed;
			_isConsole = isConsole;	
		}	
		
		/// <summary>
		/// Gets the current state of the device.
		/// </summary>
		public DeviceState State
		{
			get
			{
				return _state;
			}
		}

		/// <summary>
		/// Gets or sets the current player. If -1 the system uses suitable player.
		/// </summary>
		[Description("Gets or sets the current player. If -1 the system uses suitable player."),
		DefaultValue(-1)]
		public IntPtr PlayerID
		{
			get
			{
				return this._PlayerID;
			}
			set
			{
				this._PlayerID = value;
			}
		}

		/// <summary>
		/// Gets current posotion in milliseconds. 
		/// </summary>
		/// <returns>Playing pointer position in milliseconds.</returns>
		public long GetPosition(TimeFormat time)
		{
			// Before OpenPlayer or after ClosePlayer there is no handle, and the position is 0.
			if (hwo == (IntPtr)0)
			{
				return 0;
			}	
			WinApi.MmTime mmainTime;
			mmainTime = new WinApi.MmTime();

			mmainTime.wType = time;
			CheckOutError(WinApi.waveOutGetPosition(hwo, ref mmainTime, Helper.SizeOfMmTime));
			// The driver may answer in a time type other than the one asked for. The value is then
			// taken as a byte count and converted: 88200 bytes at 176400 bytes/s gives 500 ms.
			if (mmainTime.wType == time)
			{
				// current time unit in ms
				// return current position in ms
				return (long)mmainTime.ms;
			}
			else
			{
				WaveFormat wfex = AudioCompressionManager.GetWaveFormat(_Format);
				return (long)mmainTime.ms * 1000 / (long)wfex.nAvgBytesPerSec;
			}
		}
		
		/// <summary>
		/// Gets pointer to audio format.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Gets pointer to audio format.")]
		public IntPtr Format
		{
			get
			{
				return _Format;
			}
		}

		/// <summary>
		/// Selects a specified audio player and prepares it for playing.
		/// </summary>
		/// <param name="format">Pointer to audio format.</param>
		public void OpenPlayer(IntPtr format)
		{
			OpenPlayer(format, true);
		}

		/// <summary>
		/// Selects a specified audio player and prepares it for playing.
		/// </summary>
		/// <param name="format">Pointer to audio format.</param>
		/// <param name="convertToPcm">Converts other wave format to PCM.</param>
		private void OpenPlayer(IntPtr format, bool convertToPcm)
		{
			WaveFormat wf = AudioCompressionManager.GetWaveFormat(format);
			// Tag 1 is PCM and -2 is WAVE_FORMAT_EXTENSIBLE as a signed short. Both play
			// unchanged. Other formats go through ACM when convertToPcm is set.
			_convertToPcm = convertToPcm && !(wf.wFormatTag == 1 || wf.wFormatTag == -2);
			_oldFormat = format;
			
			WaveFormat wfOld = AudioCompressionManager.GetWaveFormat(format);
			
			_Format = (_convertToPcm) ? AudioCompressionManager.GetCompatibleFormat(_oldFormat, 1) : format;
			if (_convertToPcm)
			{
				ac = new AcmConverter(_oldFormat, _Format, false);
			}

			if (_isConsole)
			{
				// Kept in a field so the delegate is not collected while the driver holds its
				// callback pointer.
				outProc = new WinApi.waveOutProc(WaveOutProc);
				// 0x30000 is CALLBACK_FUNCTION and 0x10000 is CALLBACK_WINDOW. 0x4 is WAVE_MAPPED,
				// used when a specific device ID is given.
				int flags = _PlayerID == (IntPtr)(-1) ? 0x30000 : 0x30004;
				CheckOutError(WinApi.waveOutOpen(ref hwo, (uint)_PlayerID, _Format, outProc, IntPtr.Zero, flags));
			}
			else
			{
				// In window mode the driver posts messages to a hidden window. Events then run on
				// the thread that pumps that window's messages, so a message loop is needed.
				pw = new PlayerWindow();
				pw.Open += new EventHandler(pw_Open);
				pw.Done += new WinApi.HeaderEventHandler(pw_Done);
				pw.Close += new EventHandler(pw_Close);
				int flags = _PlayerID == (IntPtr)(-1) ? 0x10000 : 0x10004;
				CheckOutError(WinApi.waveOutOpen(ref hwo, (uint)_PlayerID, _Format, pw.Handle, IntPtr.Zero, flags));
			}

			_state = DeviceState.Opened;
			_BufferSize = Helper.GetBufferSizeInMs(_Format, bufferSizeInMS);
			for (int i = 0; i < hdrArr.Length; i++)
			{
				byte[] bytArr = new byte[_BufferSize];
				// Pinned so the address handed to the driver stays fixed while the device reads
				// it.
				dataPtr[i] = System.Runtime.InteropServices.GCHandle.Alloc(bytArr, System.Runtime.InteropServices.GCHandleType.Pinned);
				hdrArr[i].lpData = dataPtr[i].AddrOfPinnedObject();
				hdrArr[i].dwBufferLength = bytArr.Length;
				// Headers must be prepared before waveOutWrite accepts them.
				CheckOutError(WinApi.waveOutPrepareHeader(hwo, hdrArr[i], Helper.SizeOfWaveHdr));
			}
		}

		private void pw_Open(object sender, EventArgs e)
		{
			OnOpen();
		}

		/// <summary>
		/// The played block is copied out before AddBuffers refills the same pinned memory. Done is
		/// raised only after the refill, so the device is not starved while handlers run.
		/// </summary>
		private void pw_Done(object sender, IntPtr hdrPtr)
		{
			WinApi.WaveHdr hdr = (WinApi.WaveHdr)Marshal.PtrToStructure(hdrPtr, Helper.typeOfWaveHdr);
			byte[] data = new byte[hdr.dwBufferLength];
			System.Runtime.InteropServices.Marshal.Copy(hdr.lpData, data, 0, hdr.dwBufferLength);
			AddBuffers();
			OnDone(data);
		}

		private void pw_Close(object sender, EventArgs e)
		{
			System.GC.Collect();
			OnClose();
		}

		private void AddBuffers()
		{
			lock (this)
			{
				// Data added before StartPlay, or while paused, waits in the queue.
				if  (State != DeviceState.InProgress)
				{
					return;
				}
				//Buffer rellenado
				for (int i = 0; i < hdrArr.Length; i++)
				{
					// A header is free when it is done or only prepared (WHDR_PREPARED, 2), as it is
					// before its first write.
					if ((hdrArr[i].dwFlags & WinApi.WAVEHDR_DONE) == WinApi.WAVEHDR_DONE || 
						hdrArr[i].dwFlags == 2)
					{
						WriteBuffer(i);
					}
				}
			}
		}

		/// <summary>
		/// temp holds what is left of the current chunk. Chunks larger than _BufferSize are split:
		/// with 4410, a chunk of 10000 goes out as 4410, 4410 and 1180.
		/// </summary>
		private void WriteBuffer(int i)
		{
			if (temp.Length == 0)
			{
				if (_queue.Count > 0)
				{
					temp = (byte[])_queue.Dequeue();
					
					if (temp.Length == 0)
						return;
				}
				else
				{
					return;
				}
			}
			
			if (temp.Length <= this._BufferSize)
			{
				CopyBuffer(i, temp, temp.Length);
				temp = new byte[0];
			}
			else
			{
				byte[] newData = temp;
				CopyBuffer(i, newData, this._BufferSize);
				
				byte[] _temp = new byte[newData.Length - this._BufferSize];
                Buffer.BlockCopy(newData, this._BufferSize, _temp, 0, newData.Length - this._BufferSize);
				temp = _temp;
			}

			CheckOutError(WinApi.waveOutWrite(hwo, hdrArr[i], Helper.SizeOfWaveHdr));
		}

		private void CopyBuffer(int i, byte[] buffer, int bufferSize)
		{
			Marshal.Copy(buffer, 0, hdrArr[i].lpData, bufferSize);
			// Length is set to the real byte count, so a short last piece does not play old bytes
			// from the earlier block.
			hdrArr[i].dwBufferLength = bufferSize;
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VolumeScale
		{
			get
			{
				return this.volumeScale;
			}
			set
			{
				this.volumeScale = value;
			}
		}

		/// <summary>
		/// Starts playing audio data.
		/// </summary>
		public void StartPlay()
		{
			_state = DeviceState.InProgress;
			AddBuffers();
		}
		
		/// <summary>
		/// Adds raw data to be played. Maximum number of players is three.
		/// </summary>
		/// <param name="data">Audio data</param>
		public void AddMixData(params byte[][] data)
		{
			int len = data.GetLength(0);
			byte[][] mixData = new byte[len][];
			for (int i = 0; i < len; i ++)
			{
				mixData[i] = !_convertToPcm ? data[i] : ac.Convert(data[i]);
			}
			// Each input is converted on its own before mixing. The 8-bit flag tells Mix the
			// sample width.
			byte[] newData = AudioCompressionManager.Mix(AudioCompressionManager.GetWaveFormat(_Format).wBitsPerSample == 8, mixData);
			
			lock (this)
			{
				_queue.Enqueue(newData);
			}
			AddBuffers();
		}

		/// <summary>
		/// Adds raw data to be played. Maximum number of players is three.
		/// </summary>
		/// <param name="data">Audio data</param>
		public void AddData(byte[] data)
		{
			// Null or empty data is ignored and nothing is queued.
			if (data == null || data.Length == 0)
			{
				return;
			}

			byte[] newData = !_convertToPcm ? data : ac.Convert(data);

			lock (this)
			{
				_queue.Enqueue(newData);
			}
			AddBuffers();
		}

		/// <summary>
		/// If you use the operating system default audio player, (see <see cref="PlayerID"/>), this event will be triggered when an audio device is opened for playback.
		/// </summary>
		public event EventHandler Open;

		/// <summary>
		/// If you use the operating system default audio player, (see <see cref="PlayerID"/>), this event will be triggered when an audio device is closed in order to play more data.
		/// </summary>
		public event EventHandler Close;

		public delegate void DoneEventHandler(object sender, DoneEventArgs e);
		/// <summary>
		/// If you use the operating system default audio player, (see <see cref="PlayerID"/>), this event will be triggered when an audio device has finished playing a data block previously sent by a call to <see cref="AddMixData(byte[][])"/> or <see cref="AddData"/>.
		/// </summary>
		public event DoneEventHandler Done;
		

		/// <summary>
		/// Raises the Open event.
		/// </summary>
		protected virtual void OnOpen()
		{
			if (Open != null)
			{
				Open(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the Close event.
		/// </summary>
		protected virtual void OnClose()
		{
			if (Close != null)
			{
				Close(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the Done event.
		/// </summary>
		protected virtual void OnDone(byte[] data)
		{
			if (Done != null)
			{
				// Evaluated when the event fires, so later AddData calls are not reflected.
				Done(this, new DoneEventArgs(data, IsPlayingEnd()));
			}
		}

		/// <summary>
		/// True when nothing is queued and every used header is done. Headers with flags 0 are
		/// skipped.
		/// </summary>
		private bool IsPlayingEnd()
		{
			if (_queue.Count > 0)
			{
				return false;
			}
			
			foreach (WinApi.WaveHdr hdr in hdrArr)
			{
				if (hdr.dwFlags != 0)
				{
					if ((hdr.dwFlags & WinApi.WAVEHDR_DONE) != WinApi.WAVEHDR_DONE)
					{
						return false;
					}
				}
			}
			return true;
		}
	
		void WaveOutProc(IntPtr hwo, int uMsg, IntPtr dwInstance, IntPtr hdr, IntPtr dwParam2)
		{
			switch (uMsg)
			{
				case WinApi.WOM_OPEN: OnOpen();break;
				case WinApi.WOM_CLOSE: OnClose();break;
				case WinApi.WOM_DONE: pw_Done(this, hdr);break;
			}
		}

		/// <summary>
		/// Closes the specified player device.
		/// </summary>
		public void ClosePlayer()
		{
			//If already closed
			if (State == DeviceState.Closed)
			{
				return;
			}

			// The reset returns all pending buffers, which must happen before headers can be
			// unprepared and the device closed.
			StopPlay();

			if (_convertToPcm)
			{
				ac.Close();
			}

			for (int i = 0; i < hdrArr.Length; i++)
			{
				CheckOutError(WinApi.waveOutUnprepareHeader(hwo, hdrArr[i], Helper.SizeOfWaveHdr));
				dataPtr[i].Free();
			}
			CheckOutError(WinApi.waveOutClose(hwo));

			_state = DeviceState.Closed;
			temp = new byte[0];
			hwo = IntPtr.Zero;
			_queue.Clear();
		}

		public void QueueClear()
		{
			_queue.Clear();
		}

		/// <summary>
		/// Stops audio data playback.
		/// </summary>
		internal void StopPlay()
		{
			// The state changes before the reset, so the done callbacks it triggers find the state
			// not InProgress and do not refill buffers.
			_state = DeviceState.Stopped;
			_queue.Clear();
			CheckOutError(WinApi.waveOutReset(hwo));						
		}

		/// <summary>
		/// Pauses the audio data being played.
		/// </summary>
		public void PausePlay()
		{
			CheckOutError(WinApi.waveOutPause(hwo));
			_state = DeviceState.Paused;
		}

		/// <summary>
		/// Restarts audio data playing.
		/// </summary>
		public void ResumePlay()
		{
			CheckOutError(WinApi.waveOutRestart(hwo));
			_state = DeviceState.InProgress;
		}

		/// <summary>
		/// Sets the volume for the left and right audio channels.
		/// </summary>
		/// <param name="leftVolume">The level of the left channel. This parameter is left-shifted 16 bits. 
		/// The minimum level is 0, and the maximum level is 0xFFFF (65535).</param>
		/// <param name="rightVolume">The level of the right channel. This parameter is left-shifted 16 bits. 
		/// The minimum level is 0, and the maximum level is 0xFFFF (65535).</param>
		public void SetVolume(int leftVolume, int rightVolume)
		{
			// Each level is clamped to 0-65535. Left goes in the low word and right in the high
			// word: left 0xFFFF, right 0x8000 gives 0x8000FFFF.
			uint v1 = (ushort)(leftVolume < 0 ? 0 : leftVolume > 0xFFFF ? 0xFFFF : leftVolume);
			uint v2 = (ushort)(rightVolume < 0 ? 0 : rightVolume > 0xFFFF ? 0xFFFF : rightVolume);
			uint vs = v2 << 16 | v1;
			CheckOutError(WinApi.waveOutSetVolume(_PlayerID, vs));
		}

		/// <summary>
		/// Gets the volume for channels of the specified player.
		/// </summary>
		/// <param name="leftVolume">Left speaker's volume.</param>
		/// <param name="rightVolume">Right speaker's volume.</param>
		public void GetVolume(ref int leftVolume, ref int rightVolume)
		{
			uint dwVolume = 0;
			CheckOutError(WinApi.waveOutGetVolume(_PlayerID, ref dwVolume));
			// Low two bytes are left and the next two are right, as in SetVolume.
			byte[] v = BitConverter.GetBytes(dwVolume);
			leftVolume = BitConverter.ToUInt16(v, 0);
			rightVolume = BitConverter.ToUInt16(v, 2);
		}

		/// <summary>
		/// Checks for error code.
		/// </summary>
		/// <param name="err">Error code from audio api.</param>
		internal static void CheckOutError(int err)
		{
			// Any nonzero driver code becomes a WaveOutException.
			if (err == 0) return;
            throw new WaveOutException(err);
		}

        /// <summary>
        /// Get Mixer number for current Player ID.
        /// </summary>
        /// <returns>Mixer number</returns> 
        public int GetMixerNo()
        {
            // When closed there is no handle, so the lookup uses the component itself.
            if (State == DeviceState.Closed)
            {
                return Mixer.GetMixerNo(this);
            }
            else
            {
                return Mixer.GetMixerNo(hwo, false);
            }
        }

		protected override void Dispose(bool disposing)
		{
			for (int i = 0; i < hdlArr.Length; i++)
				if (hdlArr[i].IsAllocated) hdlArr[i].Free();
			base.Dispose(disposing);
		}

		public int GetQueueLength()
		{
			lock (this)
			{
				return _queue.Count;
			}
		}
	}
}
