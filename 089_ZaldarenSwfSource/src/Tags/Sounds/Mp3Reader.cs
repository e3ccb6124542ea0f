using System.IO;

namespace Zaldaren.SwfSource.Tags.Sounds
{
	/// <summary>
	/// Reads one MPEG audio frame, header included, sized from its header.
	/// </summary>
	public sealed class Mp3Reader
	{
		// Kilobits a second by bitrate index, for MPEG-1 Layer III and for MPEG-2/2.5 Layer III.
		private static readonly int[] BitratesV1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
		private static readonly int[] BitratesV2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 };
		private static readonly int[] SampleRatesV1 = { 44100, 48000, 32000, 0 };

		public void ReadMp3Data(Stream stream, out byte[] data)
		{
			byte[] header = new byte[4];
			if (stream.Read(header, 0, 4) < 4 || header[0] != 0xFF || (header[1] & 0xE0) != 0xE0)
			{
				throw new InvalidDataException("No MP3 frame header");
			}
			int version = (header[1] >> 3) & 0x03; // 3 = MPEG-1, 2 = MPEG-2, 0 = MPEG-2.5
			int bitrateIndex = (header[2] >> 4) & 0x0F;
			int rateIndex = (header[2] >> 2) & 0x03;
			int padding = (header[2] >> 1) & 0x01;

			int bitrate = (version == 3 ? BitratesV1 : BitratesV2)[bitrateIndex] * 1000;
			int sampleRate = SampleRatesV1[rateIndex];
			if (version == 2)
				sampleRate /= 2;
			else if (version == 0)
				sampleRate /= 4;
			if (bitrate == 0 || sampleRate == 0)
			{
				throw new InvalidDataException("Unsupported MP3 frame header");
			}

			int frameLength = (version == 3 ? 144 : 72) * bitrate / sampleRate + padding;
			data = new byte[frameLength];
			System.Array.Copy(header, data, 4);
			int read = 4;
			while (read < frameLength)
			{
				int n = stream.Read(data, read, frameLength - read);
				if (n <= 0)
					break;
				read += n;
			}
		}
	}
}
