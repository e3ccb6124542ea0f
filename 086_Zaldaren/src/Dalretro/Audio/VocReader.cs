/*
 * Recognises a Creative Voice File. The constructor checks the signature and header words, reads
 * the first data block, and throws when the header does not match. ReadBlock picks a reader by the
 * block's type byte; each reader consumes that block's fields and data from the stream.
 */
using System;
using System.Text;
using System.IO;

namespace Dalretro.Audio {
	/// <summary>
	/// This class supplies Voice file format reader. 
	/// </summary>
	public class VocReader : AudioReader {
		public VocReader(Stream input) : base(input) {
			// Runs on the stream passed to the base reader, so it starts at the stream's current
			// position.
			if(!CheckHeader(this))
				throw new Exception("The input is not a Creative Voice File.");
		}

		private static bool CheckHeader(BinaryReader br) {
			byte[] header = System.Text.Encoding.ASCII.GetBytes("Creative Voice File");
			// A short read returns fewer bytes and fails the check instead of throwing.
			byte[] fileHeader = br.ReadBytes(header.Length);
			if(fileHeader.Length < header.Length) return false;
			for(int i = 0; i < header.Length; i++) {
				if(fileHeader[i] != header[i]) return false;
			}
			if(br.ReadByte() != 0x1A) return false;

			// This word is skipped; only the two following words are checked.
			br.ReadInt16();
			short lw = br.ReadInt16();
			short hw;
			// The two 16-bit words must add up to 0x1233.
			if((hw = br.ReadInt16()) + lw != 0x1233) return false;

			// The first block is read as part of validation, leaving the stream just past it.
			ReadBlock(br);
			return true;
		}

		private static void Read8Type(BinaryReader br, int blockLength) {
			// Any block length other than 4 throws.
			if(blockLength != 4)
				throw new Exception();
			ushort packed = br.ReadUInt16();
			// packed is read unsigned, so the divisor runs from 1 to 65536. For example, packed
			// 1000 gives 256000000 / 64536 = 3966.
			long frequency = 256000000L / (65536L - packed);
			byte flag = br.ReadByte();
			// The stored byte is one less than the channel count, so 0 means one channel.
			int channels = br.ReadByte() + 1;
			long sampleFrequency = frequency / channels;
		}

		private static void ReadBlock(BinaryReader br) {
			byte blockType = br.ReadByte();
			int blockLength = 0;
			// Type 0 carries no length field; every other type has a 3-byte length.
			if(blockType != 0) {
				blockLength = Read3Bytes2Int(br);
			}
			// Types other than 1, 8 and 9 are read only up to their length field.
			switch(blockType) {
				case 1:
					Read1Type(br, blockLength);
					break;
				case 8:
					Read8Type(br, blockLength);
					break;
				case 9:
					Read9Type(br, blockLength);
					break;
			}
		}

		private static byte[] Read1Type(BinaryReader br, int blockLength) {
			byte tc = br.ReadByte();
			// Rate from the time constant: tc 131 gives 1000000 / 125 = 8000.
			int sr = (int) (1000000 / (256 - tc));
			byte compression = br.ReadByte();
			if(compression == 0) {
				IntPtr format = AudioCompressionManager.GetPcmFormat(1, 8, sr);
			}
			// The two bytes already read count toward the block length.
			byte[] data = br.ReadBytes(blockLength - 2);
			long p = br.BaseStream.Position;
			long l = br.BaseStream.Length;
			return data;
		}

		/// <summary>
		/// Little-endian 24-bit value: bytes 0x10, 0x02, 0x00 give 0x10 | (0x0002 &lt;&lt; 8) =
		/// 528.
		/// </summary>
		private static int Read3Bytes2Int(BinaryReader br) {
			int bl = br.ReadByte() & 0xFF;
			ushort sh = br.ReadUInt16();
			return bl | (sh << 8);
		}

		private static byte[] Read9Type(BinaryReader br, int blockLength) {
			int sampleRate = br.ReadInt32();
			byte bits = br.ReadByte();
			byte chanelMode = br.ReadByte();
			short compression = br.ReadInt16();
			IntPtr format = IntPtr.Zero;
			WaveFormat waveFormat = new WaveFormat();
			// Code 4 builds a PCM format; 6 and 7 take the first matching A-law or mu-law format
			// from the format list; 0 and 5 leave format as IntPtr.Zero.
			switch(compression) {
				case 4:
					format = AudioCompressionManager.GetPcmFormat(chanelMode, bits, sampleRate);
					break;
				case 6:
					waveFormat.wFormatTag = (short) Helper.Format.WAVE_FORMAT_ALAW;
					waveFormat.nChannels = chanelMode;
					waveFormat.nSamplesPerSec = sampleRate;
					FormatDetails[] alaw = AudioCompressionManager.GetFormatList(waveFormat);
					format = alaw[0].FormatHandle;
					break;
				case 7:
					waveFormat.wFormatTag = (short) Helper.Format.WAVE_FORMAT_MULAW;
					waveFormat.nChannels = chanelMode;
					waveFormat.nSamplesPerSec = sampleRate;
					FormatDetails[] ulaw = AudioCompressionManager.GetFormatList(waveFormat);
					format = ulaw[0].FormatHandle;
					break;
				case 0:
					break;
				case 5:
					break;
			}
			// Together with the eight bytes before it, this makes the 12-byte header taken off the
			// block length below.
			int headerCheck = br.ReadInt32();
			byte[] data = br.ReadBytes(blockLength - 12);
			long p = br.BaseStream.Position;
			long l = br.BaseStream.Length;
			return data;
		}

		public override IntPtr ReadFormat() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override byte[] ReadData() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override int GetDurationInMS() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override int GetLengthInBytes() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override byte[] ReadData(int skipSeconds) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override byte[] ReadDataInBytes(int skipBytes) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override byte[] ReadData(int skipSeconds, int readSeconds) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override byte[] ReadDataInBytes(int skipBytes, int readBytes) {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
