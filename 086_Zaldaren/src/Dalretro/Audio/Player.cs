using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Text;


namespace Dalretro.Audio
{
	/// <summary>
	/// A class for playing mp3 file. 
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(Player), "Bitmap.Player.ico")]
	public class Player: Component
	{
		/// <summary>
		/// Creates a new 'Player' object.
		/// </summary>
		public Player(){}

		private string _FileName = String.Empty;

		/// <summary>
		/// Gets or sets file name for playing.
		/// </summary>
		[Description("Gets or sets file name for playing.")]
		public string FileName
		{
			get
			{
				return this._FileName;
			}
			set
			{
				this._FileName = value;
			}
		}

		/// <summary>
		/// Pauses playing a song.
		/// </summary>
		/// <returns>Any error code will return.</returns>
		public int Pause()
		{
			return WinApi.mciSendString(AudioCompressionManager.PauseSong, null, 0, 0);
		}

		/// <summary>
		/// Play the file in FileName property.
		/// </summary>
		/// <returns>Any error code will return.</returns>
		public int Play()
		{
			// Every Player sends commands to the same alias "song". Any earlier device is closed
			// first so the open can claim the alias again.
			Close();
			// The name sits inside quotes in the command string, so quotes inside it are removed;
			// one would end the name early. The mpegvideo device type is what opens MP3 files
			// here. Only the result of the play command is returned.
			WinApi.mciSendString("open \"" + (_FileName ?? String.Empty).Replace("\"", String.Empty) + "\" type mpegvideo alias song", null, 0, 0);
			return WinApi.mciSendString(AudioCompressionManager.PlaySong, null, 0, 0);

		}

		/// <summary>
		/// Stops playing a song.
		/// </summary>
		/// <returns>Any error code will return.</returns>
		public int Stop()
		{
			return WinApi.mciSendString(AudioCompressionManager.StopSong, null, 0, 0);
		}

		/// <summary>
		/// Close the device.
		/// </summary>
		/// <returns>Any error code will return.</returns>
		public int Close()
		{
			return WinApi.mciSendString(AudioCompressionManager.CloseSong, null, 0, 0);
		}

		/// <summary>
		/// Resumes playing a song.
		/// </summary>
		/// <returns>Any error code will return.</returns>
		public int Resume()
		{
			return WinApi.mciSendString(AudioCompressionManager.ResumeSong, null, 0, 0);
		}

		/// <summary>
		/// Gets the current device name being used to play.
		/// </summary>
		[Description("Gets the current device name being used to play.")]
		public string DeviceName
		{
			get
			{
				// MCI writes its text reply into this buffer, up to 128 characters.
				int nReturn=128;
				StringBuilder sb = new StringBuilder(nReturn);
				WinApi.mciSendString("sysinfo song installname", sb, nReturn, 0);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Gets or Sets the current speed of the device in frames per second.
		/// </summary>
		[Description("Gets or Sets the current speed of the device in frames per second."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Speed
		{
			get
			{
				try
				{
					int nReturn=128;
					StringBuilder sb = new StringBuilder(nReturn);
					WinApi.mciSendString("status song speed", sb, nReturn, 0);
					// A reply that is empty or not a number, for example when nothing is open,
					// ends in the catch and gives -1. The other getters follow the same rule.
					return Int32.Parse(sb.ToString());
				}
				catch
				{
					return -1;
				}
			}
			set
			{
				WinApi.mciSendString("set song speed " + value.ToString(), null, 0, 0);
			}
		}

		/// <summary>
		/// Gets or sets the average volume to the left and right speaker.
		/// </summary>
		[Description("Gets or sets the average volume to the left and right speaker."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Volume
		{
			get
			{
				try
				{
					int nReturn=128;
					StringBuilder sb = new StringBuilder(nReturn);
					WinApi.mciSendString("status song volume", sb, nReturn, 0);
					return Int32.Parse(sb.ToString());
				}
				catch
				{
					return -1;
				}
			}
			set
			{
				WinApi.mciSendString("setaudio song volume to " + value.ToString(), null, 0, 0);
			}
		}
		
		/// <summary>
		/// Gets or sets the average volume to the left speaker.
		/// </summary>
		[Description("Gets or sets the average volume to the left speaker."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftVolume
		{
			get
			{
				try
				{
					int nReturn=128;
					StringBuilder sb = new StringBuilder(nReturn);
					WinApi.mciSendString("status song left volume", sb, nReturn, 0);
					return Int32.Parse(sb.ToString());
				}
				catch
				{
					return -1;
				}
			}
			set
			{
				WinApi.mciSendString("setaudio song left volume to " + value.ToString(), null, 0, 0);
			}
		}

		/// <summary>
		/// Gets or sets the average volume to the right speaker.
		/// </summary>
		[Description("Gets or sets the average volume to the right speaker."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RightVolume
		{
			get
			{
				try
				{
					int nReturn=128;
					StringBuilder sb = new StringBuilder(nReturn);
					WinApi.mciSendString("status song right volume", sb, nReturn, 0);
					return Int32.Parse(sb.ToString());
				}
				catch
				{
					return -1;
				}
			}
			set
			{
				WinApi.mciSendString("setaudio song right volume to " + value.ToString(), null, 0, 0);
			}
		}

		/// <summary>
		/// Gets the current position in milliseconds.
		/// </summary>
		[Description("Gets the current position in milliseconds.")]
		public int PositionInMS
		{
			get
			{
				try
				{
					int nReturn=128;
					StringBuilder sb = new StringBuilder(nReturn);
					// The position is reported in the device's current time format, so
					// milliseconds are set before every query.
					WinApi.mciSendString("set song time format milliseconds", null, 0, 0);
					WinApi.mciSendString("status song position", sb, nReturn, 0);
					return Int32.Parse(sb.ToString());
				}
				catch
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Seek or change play position from the current position to desired position or time. 
		/// </summary>
		/// <param name="mS">Destination position or play time (in milliseconds).</param>
		/// <returns>Any error code will return.</returns>
		public int ChangePosition(int mS)
		{
			// While playing, "play from" keeps playback going at the new point. "seek" is used
			// otherwise, so a stopped or paused device is only repositioned.
			if (this.IsPlaying)
			{
				return WinApi.mciSendString("play song from " + mS.ToString(), null, 0, 0);
			}
			else
			{
				return WinApi.mciSendString("seek song to " + mS.ToString(), null, 0, 0);
			}
		}

		/// <summary>
		/// Returns true if playing or false otherwise.
		/// </summary>
		[Description("Returns true if playing or false otherwise.")]
		public bool IsPlaying
		{
			get
			{
				// Compares the MCI mode text. Other replies, such as "paused" or "stopped", give
				// false.
				return Status == "playing";
			}
		}

		/// <summary>
		/// Gets current device status.
		/// </summary>
		[Description("Gets current device status.")]
		public string Status
		{
			get
			{
				int nReturn=128;
				StringBuilder sb = new StringBuilder(nReturn); 
				// Result is empty when no device is open under the alias.
				WinApi.mciSendString("status song mode" , sb, nReturn, 0);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Close all audio compression manager devices. Return 0 If succeeds otherwise any error code will return.
		/// </summary>
		public int CloseAudioDevices()
		{
			return WinApi.mciSendString(AudioCompressionManager.CloseAll, null, 0, 0);	
		}

		/// <summary>
		/// Gets audio file duration in milliseconds.
		/// </summary>
		[Description("Gets audio file duration in milliseconds.")]
		public int DurationInMS
		{
			get
			{
				try
				{
					int nReturn=128;
					StringBuilder sb = new StringBuilder(nReturn);
					WinApi.mciSendString("status song length", sb, nReturn, 0);
					return Int32.Parse(sb.ToString());
				}
				catch
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Gets the text description of the error.
		/// </summary>
		/// <param name="err">A value returned from Play, Pause, Stop, etc method.</param>
		/// <returns>A description of the error.</returns>
		public static string GetErrorString(int err)
		{
			// 256 characters hold the MCI error text. err is any code returned by the methods
			// above.
			int nReturn=256;
			StringBuilder sb = new StringBuilder(nReturn);
			WinApi.mciGetErrorString(err, sb, nReturn);
			return sb.ToString();
		}
	}
}
