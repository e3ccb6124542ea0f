using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;

namespace Dalretro.Audio {
	[ToolboxBitmap(typeof(Recorder), "Bitmap.Recorder.ico")]
	public class Recorder : System.ComponentModel.Component {
		public enum SamplesPerSec {
			Sps8000 = 8000,
			Sps11025 = 11025,
			Sps22050 = 22050,
			Sps44100 = 44100,
			Sps48000 = 48000,
			Sps96000 = 96000
		}

		public enum BitsPerSample {
			Bps8 = 8,
			Bps16 = 16
		}

		public enum Channel  {
			Mono = 1,
			Stereo = 2
		}


		public Recorder() {
		}

		/// <summary>
		/// Every command in this class addresses the device by the alias mywav, so Open must
		/// succeed before the others act on it. Each method returns the MCI error code, which
		/// GetErrorString can turn into text.
		/// </summary>
		public int Open() {
			//	Open a waveform-audio device with callback & device used to record a session
			return WinApi.mciSendString("open new type waveaudio alias mywav", null, 0, 0);
		}

		public int Configure(Channel channel, BitsPerSample bitsPerSample, SamplesPerSec samplesPerSec) {
			int ch = (int) channel; int bps = (int) bitsPerSample; int sps = (int) samplesPerSec;
			// Block alignment is the byte size of one sample frame, and bytes per second follows
			// from it. For example, stereo 16-bit at 44100 gives ba = 4 and bps_s = 176400.
			int ba = ch * bps / 8; int bps_s = sps * ba;
			String config = "set mywav time format ms format tag pcm channels {0} samplespersec {1} bytespersec {2} alignment {3} bitspersample {4}";
			//	Prepare the waveform-audio device for recording
			return WinApi.mciSendString(string.Format(config, ch, sps, bps_s, ba, bps),	null, 0, 0);
		}

		public int Record() {
			//	Start recording a waveform-audio resource
			return WinApi.mciSendString(AudioCompressionManager.RecordMyWav, 	null, 0, 0);
		}

		public int Stop() {
			//	Stop specified waveform-audio device
			return WinApi.mciSendString(AudioCompressionManager.StopMyWav, 	null, 0,0);
		}

		/// <summary>
		/// Double quotes are removed because the name is wrapped in quotes inside the command
		/// string, and a quote in the name would end the argument early.
		/// </summary>
		public int Save(string fileName) {
			//	Save
			return WinApi.mciSendString("save mywav \""+StripQuotes(fileName)+"\"", null, 0, 0);
		}

		private static string StripQuotes(string value) {
			return value == null ? null : value.Replace("\"", string.Empty);
		}

		public int Close() {
			//	Close a waveform-audio resource
			return WinApi.mciSendString(AudioCompressionManager.CloseMyWav, null, 0, 0);
		}

		/// <summary>
		/// This is an exact, case-sensitive match on the status text that MCI returns.
		/// </summary>
		[Description("Returns true if recording or false otherwise.")]
		public bool IsRecording {
			get {
				return (Status == "recording");
			}
		}

		/// <summary>
		/// Returns status of device. 
		/// </summary>
		/// <returns>Device status.</returns>
		[Description("Gets current device status.")]
		public string Status {
			get {
				// The capacity is passed to MCI as the most characters it may return.
				int Size = 128;
				StringBuilder s = new StringBuilder(Size);
				//	obtain the mode of the waveform-audio device
				WinApi.mciSendString(AudioCompressionManager.StatusMyWav, s, Size, 0);
				return s.ToString();
			}
		}

		/// <summary>
		/// Gets the error message associated with the error code from the winmm.dll.
		/// </summary>
		/// <param name="err">An error code.</param>
		/// <returns>An error message for specified error code.</returns>
		public static string GetErrorString(int err) {
			int Size = 256;
			StringBuilder s = new StringBuilder(Size);
			//	Get a text description of a multimedia API error
			WinApi.mciGetErrorString(err, s, Size);
			return s.ToString();
		}

	}
}
