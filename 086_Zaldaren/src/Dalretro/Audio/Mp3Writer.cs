/*
 * Appends MP3 bytes to an output stream and maintains a 128-byte ID3v1 tag at the stream's end.
 * Every WriteData overload seeks to the end before writing, whatever position or mode it is given.
 * GetFormat scans the stream block by block for the first offset where Mp3Reader finds a frame
 * header with a usable format. WriteID3v1 overwrites an existing tag, removes it when given null,
 * or appends a new one.
 */
using System;
using System.ComponentModel;
using System.IO;
namespace Dalretro.Audio
{
	/// <summary>
	/// Writes MP3 data to the stream.
	/// </summary>
	[Description("Writes MP3 data to the stream.")]
	public class Mp3Writer : AudioWriter
	{
		/// <summary>
		/// Initializes a new instance of the Mp3Writer class.
		/// </summary>
		/// <param name="output">A writable stream.</param>
		public Mp3Writer(Stream output): base(output)
		{
		}

		public override void WriteData(byte[] buffer)
		{
			// An empty buffer returns before the seek, so the stream position is left unchanged.
			if(buffer.Length == 0) return;
			this.Seek(0, SeekOrigin.End);
			this.Write(buffer);
		}
		
		public override long WriteData(byte[] buffer, long position, WriteMode mode)
		{
			return this.WriteData(buffer, position);
		}

		public override long WriteData(byte[] buffer, long position)
		{
			this.Seek(0, SeekOrigin.End);
			this.Write(buffer);
			return OutStream.Position;
		}
		
		private byte[] ReadBytes(int count)
		{
			if (count<0) throw new ArgumentOutOfRangeException("count");
			byte[] buffer = new byte[count];
			
			int totalRead = 0;
			do
			{
				// Loops until count bytes are read or the stream reports none left.
				int bytesRead = OutStream.Read(buffer, totalRead, count);
				if (bytesRead == 0)
				{
					break;
				}
				totalRead += bytesRead;
				count -= bytesRead;
			}
			while (count > 0);
			// On a short read the result is trimmed. For example, asking for 100 bytes with 60
			// left returns a 60-byte array.
			if (totalRead != buffer.Length)
			{
				byte[] destinationArray = new byte[totalRead];
				Buffer.BlockCopy(buffer, 0, destinationArray, 0, totalRead);
				buffer = destinationArray;
			}
			return buffer;

		}

		private int GetFormat(int blockSize, int _pos)
		{
			BaseStream.Seek(_pos, SeekOrigin.Begin);
			int scanned = 0;
			while (true)
			{				
				// Steps back three bytes so that a header split across two blocks is seen whole in
				// the next block.
				if (BaseStream.Position > 3)
				{					
					BaseStream.Seek(-3L, SeekOrigin.Current);
				}
				int start = (int)BaseStream.Position;
				byte[] buffer = ReadBytes(blockSize);
				// The scan needs four bytes from each offset, so a block under four bytes means no
				// header remains and -1 is returned.
				if (buffer.Length < 4)
				{
					return -1;
				}
				for (int i = 0; i < (buffer.Length - 3); i++)
				{
					if (Mp3Reader.IsHeader(buffer, i) && !((Mp3Reader.GetMp3Format(buffer, i) == (System.IntPtr)0)))
					{
						_pos = start + i;
						return _pos;
					}
				}
				scanned += buffer.Length - 3;
			}
		}

		private static void WriteID3v1(BinaryWriter bw, ID3v1 id3v1)
		{
			// Checks the first three of the last 128 bytes for an existing tag marker.
			bw.BaseStream.Position = bw.BaseStream.Length - 128;

			byte[] a = new byte[128];
			a[0] = (byte)bw.BaseStream.ReadByte();
			a[1] = (byte)bw.BaseStream.ReadByte();
			a[2] = (byte)bw.BaseStream.ReadByte();

			if (System.Text.Encoding.ASCII.GetString(a, 0, 3) == "TAG")
			{
				// With an existing tag, this moves back to its start so the new tag overwrites it
				// in place, or truncates it away when the tag is null.
				bw.BaseStream.Position -= 3;
				if (id3v1 == null)
				{
					bw.BaseStream.SetLength(bw.BaseStream.Position);
					return;
				}
			}
			else
			{
				if (id3v1 == null)
				{
					return;
				}		
				//Write the "TAG" in the first 3 bytes of the array
				Buffer.BlockCopy(System.Text.Encoding.ASCII.GetBytes("TAG"), 0, a, 0, 3);
				// With no existing tag, the new tag is appended after the audio data.
				bw.BaseStream.Position = bw.BaseStream.Length;
			}

			FillString(id3v1.Title, a, 3, 30);
			FillString(id3v1.Artist, a, 33, 30);
			FillString(id3v1.Album, a, 63, 30);
			FillString(id3v1.Year, a, 93, 4);
			FillString(id3v1.Comment, a, 97, 30);
			// Offset 127, the last byte, holds the genre.
			a[0x7f] = (byte)id3v1.Genre;
			//Write this string in the file
			bw.Write(a);
		}
		
		private static void FillString(string str, byte[] tagRaw, int offset, int len)
		{
			// Null becomes empty. Longer text is cut to len bytes, and shorter text leaves the
			// rest zeroed: a 4-character title fills 4 of its 30 bytes.
			if (str == null)
			{
				str = "";
			}
			//Copy the string in the buffer
			Buffer.BlockCopy(System.Text.Encoding.ASCII.GetBytes(str), 0, tagRaw, offset, str.Length > len ? len: str.Length);
		}

		internal void WriteID3v1Tag(ID3v1 tag)
		{
			WriteID3v1(this, tag);
		}

	}
}
