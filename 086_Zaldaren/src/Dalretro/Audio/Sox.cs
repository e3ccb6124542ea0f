/*
 * Builds sox command-line arguments and hands them to AudioCompressionManager.Conv. Overloads
 * taking a BinaryWriter name "-" as the output and pass true with the writer; those taking an
 * output path pass false and null. Overloads given a source type put --type before the input; the
 * others give only the quoted path.
 */
using System.IO;

namespace Dalretro.Audio {
	public static class Sox {
		/// <summary>
		/// Converts a file to the other format via stream.
		/// </summary>
		/// <param name="from">The input file name.</param>
		/// <param name="fromType">The type of the input file.</param>
		/// <param name="to">The output stream.</param>
		/// <param name="toType">The type of the output file.</param>
		public static void Convert(string sox, string from, SoxAudioFileType fromType, BinaryWriter to, SoxAudioFileType toType) {
			string soxFrom = Enum2String(fromType);
			// Quotes are stripped first so a name cannot close the surrounding quotes early.
			string inputParams = string.Format("--type {0} \"{1}\"", soxFrom, StripQuotes(from));
			string soxTo = Enum2String(toType);
			// The output is "-" with an explicit type, since no file extension is there to show
			// the format.
			string outputParams = string.Format("--type {0} -", soxTo);
			AudioCompressionManager.Conv(sox, inputParams, outputParams, true, to);
		}

		public static void Convert(string sox, string from, BinaryWriter to, SoxAudioFileType toType) {
			string inputParams = string.Format("\"{0}\"", StripQuotes(from));
			string soxTo = Enum2String(toType);
			string outputParams = string.Format("--type {0} -", soxTo);
			AudioCompressionManager.Conv(sox, inputParams, outputParams, true, to);
		}

		public static void Convert(string sox, string from, SoxAudioFileType fromType, string to, SoxAudioFileType toType) {
			string soxFrom = Enum2String(fromType);
			string inputParams = string.Format("--type {0} \"{1}\"", soxFrom, StripQuotes(from));
			string soxTo = Enum2String(toType);
			string outputParams = string.Format("--type {0} \"{1}\"", soxTo, StripQuotes(to));
			Conv(sox, inputParams, outputParams);
		}

		public static void Convert(string sox, string from, string to, SoxAudioFileType toType) {
			string inputParams = string.Format("\"{0}\"", StripQuotes(from));
			string soxTo = Enum2String(toType);
			string outputParams = string.Format("--type {0} \"{1}\"", soxTo, StripQuotes(to));
			Conv(sox, inputParams, outputParams);
		}

		/// <summary>
		/// No type is given for either side; only the two quoted paths are passed.
		/// </summary>
		public static void Convert(string sox, string from, string to) {
			string inputParams = string.Format("\"{0}\"", StripQuotes(from));
			string outputParams = string.Format("\"{0}\"", StripQuotes(to));
			Conv(sox, inputParams, outputParams);
		}

		/// <summary>
		/// Null stays null, and string.Format then writes it as nothing between the quotes.
		/// </summary>
		private static string StripQuotes(string value) {
			return value == null ? null : value.Replace("\"", string.Empty);
		}

		/// <summary>
		/// Maps each listed enum value to its sox type name; any other value yields an empty name.
		/// </summary>
		private static string Enum2String(SoxAudioFileType type) {
			string ret = "";
			switch(type) {
				case SoxAudioFileType.Aifc:
					ret = "aifc";
					break;
				case SoxAudioFileType.Aiff:
					ret = "aiff";
					break;
				case SoxAudioFileType.Au:
					ret = "au";
					break;
				case SoxAudioFileType.Hcom:
					ret = "hcom";
					break;
				case SoxAudioFileType.Voc:
					ret = "voc";
					break;
				case SoxAudioFileType.Wav:
					ret = "wav";
					break;
				case SoxAudioFileType.Gsm:
					ret = "gsm";
					break;
				case SoxAudioFileType.Lpc10:
					ret = "lpc10";
					break;
				case SoxAudioFileType.Ogg:
					ret = "ogg";
					break;
				case SoxAudioFileType.Wv:
					ret = "wv";
					break;
			}
			return ret;
		}

		/// <summary>
		/// File-to-file form: false and null mean no output writer.
		/// </summary>
		private static void Conv(string sox, string from, string to) {
			AudioCompressionManager.Conv(sox, from, to, false, null);
		}
	}
}
