using System;
using System.ComponentModel;
using System.Drawing;

using System.Text;
namespace Dalretro.Audio {
	/// <summary>
	/// Recorder is a component for sound recording.
	/// </summary>
	[System.CLSCompliant(true)]
	[ToolboxBitmap(typeof(Recorder), "Bitmap.Recorder.ico")]
	public class Recorder : System.ComponentModel.Component
	{
		#region Constructors and Enums

		/// <summary>
		/// Initializes a new instance of the Recorder class.
		/// </summary>
		public Recorder() { }

		/// <summary>
		/// The number of bits per sample of waveform-audio data.
		/// </summary>
		public enum BitsPerSample {
			/// <summary>
			/// 8-bit per sample	
			/// </summary>
			Bps8=8,

			/// <summary>
			/// 16-bit per sample
			/// </summary>
			Bps16=16
		};

		/// <summary>
		/// Channel.
		/// </summary>
		public enum Channel {
			/// <summary>
			/// Mono.
			/// </summary>
			Mono=1,
			
			/// <summary>
			/// Stereo.
			/// </summary>
			Stereo=2
		};

		/// <summary>
		/// The number of samples per second.
		/// </summary>
		public enum SamplesPerSec {
			/// <summary>
			/// 8.000 KHz
			/// </summary>
			Sps8000=8000,

			/// <summary>
			/// 11.025 KHz
			/// </summary>
			Sps11025=11025,

			/// <summary>
			/// 22.050 KHz
			/// </summary>
			Sps22050=22050,

			/// <summary>
			/// 44.100 KHz
			/// </summary>
			Sps44100=44100
		};
		#endregion

		#region Methods

		/// <summary>
		/// Open device for record. 
		/// </summary>
		/// <returns>Error code. If no error returns 0.</returns>
		public int Open()
		{
			// Every method in this class addresses the device through the alias "mywav", so Open
			// must succeed before any other call. While one instance has the alias open, another
			// Recorder in the same process cannot open it.
			int result = WinApi.mciSendString("open new type waveaudio alias mywav", null, 0, 0);

			return result;
		}

		/// <summary>
		/// Configure device.
		/// </summary>
		/// <param name="channel">One or two channel mode.</param>
		/// <param name="bitsPerSample">Bits per sample.</param>
		/// <param name="samplesPerSec">Sample frequency.</param>
		/// <returns>Error code. If no error returns 0.</returns>
		public int Configure(Channel channel, BitsPerSample bitsPerSample, SamplesPerSec samplesPerSec)
		{
			int nChannels = (int) channel;
			int nBitsPerSample = (int) bitsPerSample;
			int nSamplesPerSec = (int) samplesPerSec;

			// Bytes per sample frame. For example, stereo 16-bit gives 2 * 16 / 8 = 4, and mono
			// 8-bit gives 1.
			int nBlockAlign = nChannels * nBitsPerSample / 8;
			// At 44100 samples per second with a 4-byte frame this is 176400 bytes per second. At
			// 8000 with a 1-byte frame it is 8000.
			int nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;
			// All format values go in one set command so they agree with each other. "time format
			// ms" makes positions reported by the device come in milliseconds.
			int result = WinApi.mciSendString(string.Format("set mywav time format ms format tag pcm channels {0} samplespersec {1} bytespersec {2} alignment {3} bitspersample {4}", nChannels, nSamplesPerSec, nAvgBytesPerSec, nBlockAlign, nBitsPerSample), null, 0, 0);
			return result;
		}

		/// <summary>
		/// Record to current opened file.
		/// </summary>
		/// <returns>Error code. If no error returns 0.</returns>
		public int Record()
		{
			int result = WinApi.mciSendString("record mywav", null, 0, 0);
			return result;
		}

		/// <summary>
		/// Stop record.
		/// </summary>
		/// <returns>Error code. If no error returns 0.</returns>
		public int Stop()
		{
			int result = WinApi.mciSendString("stop mywav", null, 0, 0);
			return result;
		}

		/// <summary>
		/// Save data to file.
		/// </summary>
		/// <param name="fileName">Full path of wave file.</param>
		/// <returns>Error code. If no error returns 0.</returns>
		public int Save(string fileName)
		{
			// Quotes are removed because the path is placed inside a quoted argument of the
			// command string. A null path is sent as an empty one.
			int result = WinApi.mciSendString("save mywav \"" +
				(fileName ?? "").Replace("\"", "") + "\"", null, 0, 0);
			return result;
		}

		/// <summary>
		/// Close current file.
		/// </summary>
		/// <returns>Error code.  If no error returns 0.</returns>
		public int Close()
		{
			int result = WinApi.mciSendString("close mywav", null, 0, 0);
			return result;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets recording status.
		/// </summary>
		[Description("Returns true if recording or false otherwise.")]
		public bool IsRecording
		{
			get 
			{
				// Any mode other than "recording", or empty text when the status query fails,
				// gives false.
				return Status == "recording";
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
				const int nReturnLength = 128;
				StringBuilder strReturn = new StringBuilder(nReturnLength);
				// The return code is not checked, so the result is whatever text the device wrote
				// into the 128-character buffer.
				int result = WinApi.mciSendString("status mywav mode", strReturn, nReturnLength, 0);
				return strReturn.ToString();
			}
		}
		#endregion

		/// <summary>
		/// Get description of MCI errors.
		/// </summary>
		/// <param name="err">Error number.</param>
		/// <returns>Description of error.</returns>
		public static string GetErrorString(int err)
		{
			const int nReturnLength = 256;
			StringBuilder strReturn = new StringBuilder(nReturnLength);
			// The text is limited to the 256-character buffer passed to the call.
			int result = WinApi.mciGetErrorString(err, strReturn, nReturnLength);
			return strReturn.ToString();
		}
	}
}
