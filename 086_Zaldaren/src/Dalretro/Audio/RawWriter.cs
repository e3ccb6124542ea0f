using System.IO;
using System.ComponentModel;

namespace Dalretro.Audio {
	/// <summary>
	/// Writes an audio data to the headerless stream. Slinear, Gsm, A-law, mu-law etc.
	/// </summary>
	[Description("Writes an audio data to the headerless stream. Slinear, Gsm, A-law, mu-law etc.")]
	public class RawWriter : AudioWriter {

		public RawWriter(Stream output) : base(output) {
		}
		// Methodes

		public override void WriteData(byte[] buffer) {
			// An empty buffer writes nothing and does not move the stream position.
			if(buffer.Length == 0) return;
			Seek(0, SeekOrigin.End);
			Write(buffer);
		}

		/// <summary>
		/// The write mode is ignored; this behaves exactly like the two-argument overload.
		/// </summary>
		public override long WriteData(byte[] buffer, long position, WriteMode mode) {
			return WriteData(buffer, position);
		}

		/// <summary>
		/// Returns -1 for an empty buffer without seeking; otherwise returns the stream position
		/// just past the written bytes.
		/// </summary>
		public override long WriteData(byte[] buffer, long position) {
			if(buffer.Length == 0) return -1L;
			OutStream.Seek(position, SeekOrigin.Begin);
			Write(buffer);
			return OutStream.Position;
		}

	}
}
