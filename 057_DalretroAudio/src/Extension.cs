using System;
namespace Dalretro.Audio {
	#pragma warning disable 1591 // disable "XML comments" warnings
	/// <summary>
	/// The FormatTagDetails structure details a waveform-audio format tag for an ACM driver.
	/// </summary>
	[System.CLSCompliant(true)]
	[System.ComponentModel.Description("The FormatTagDetails structure details a waveform-audio format tag for an ACM driver.")]
	public struct FormatTagDetails : System.IComparable {

		/// <summary>
		/// Index of the format tag for which details will be retrieved. The index ranges from zero to one less than the number of format tags supported by an ACM driver.
		/// </summary>
		[System.ComponentModel.Description("Index of the format tag for which details will be retrieved. The index ranges from zero to one less than the number of format tags supported by an ACM driver.")]
		public int FormatTagIndex;

		/// <summary>
		/// Waveform-audio format tag that the FormatTagDetails structure describes.
		/// </summary>
		[System.ComponentModel.Description("Waveform-audio format tag that the FormatTagDetails structure describes.")]
		public int FormatTag;

		/// <summary>
		/// Largest total size in bytes of the waveform-audio format of the FormatTag type. For example, this member will be 16 for PCM and 50 for ADPCM.
		/// </summary>
		[System.ComponentModel.Description("Largest total size in bytes of the waveform-audio format of the FormatTag type. For example, this member will be 16 for PCM and 50 for ADPCM.")]
		public int FormatSize;

		/// <summary>
		/// Driver-support flags specific to the format tag.
		/// </summary>
		[System.ComponentModel.Description("Driver-support flags specific to the format tag.")]
		public int Support;

		/// <summary>
		/// Number of standard formats of the FormatTag type; that is, the combination of all sample rates, bits per sample, channels, and so on. This value can specify all formats supported by the driver, but not necessarily.
		/// </summary>
		[System.ComponentModel.Description("Number of standard formats of the FormatTag type; that is, the combination of all sample rates, bits per sample, channels, and so on. This value can specify all formats supported by the driver, but not necessarily.")]
		public int StandardFormats;

		/// <summary>
		/// String that describes the FormatTag type.
		/// </summary>
		[System.ComponentModel.Description("String that describes the FormatTag type.")]
		public string FormatTagName;

		public int Driver;

		/// <summary>
		/// Orders by FormatTagName using the culture-sensitive string comparison, so FormatTagName
		/// must not be null on this instance. Any object that is not a FormatTagDetails compares as
		/// equal.
		/// </summary>
		int System.IComparable.CompareTo(object obj) {
			if (obj is FormatTagDetails) {
				FormatTagDetails d=(FormatTagDetails) obj;
				return FormatTagName.CompareTo(d.FormatTagName);
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Lists and combo boxes that show these structures display the tag name.
		/// </summary>
		public override string ToString() {
			return this.FormatTagName;
		}
	}

	[Serializable]
	public class AudioException:Exception {
		/// <summary>
		/// The message is kept in this field and returned by the Message override. The base
		/// Exception is not given the message.
		/// </summary>
		string _message="";
		public AudioException(string message) {
			_message=message;
		}
		public AudioException():this("") {}
		public override string Message {
			get {return _message;}
		}
	}

	[Serializable]
	public class WaveReaderException:AudioException {
		/// <summary>
		/// This class has its own message field. The base AudioException is built with its
		/// parameterless constructor, so its field stays empty, and the Message override here
		/// returns this class's field.
		/// </summary>
		string _message="";
		public WaveReaderException(string message) {
			_message=message;
		}
		public WaveReaderException():this("") {}
		public override string Message {
			get {return _message;}
		}
	}
}
