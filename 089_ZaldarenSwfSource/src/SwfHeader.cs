/*
 * Models the fixed header at the start of a SWF file and writes whole SWF files around an
 * already-encoded tag body. The header is handled in two halves. The begin half is the three
 * signature bytes, the version byte and the 32-bit file length. The end half is the bit-packed
 * frame rectangle, a 16-bit fixed-point frame rate and the frame count. The split exists because
 * in a compressed file only the begin half stays raw, so SwfReader swaps to an inflated stream
 * between ReadBegin and ReadEnd. The WriteSwf methods first render the header and optional
 * FileAttributes into a scratch stream to learn their size, then store that size plus the body
 * length in FileLength before writing the real output.
 */
using System;
using System.IO;
using System.Drawing;
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Control;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Zaldaren.SwfSource 
{
	public sealed class SwfHeader : IBitStreamWriteable, IBitStreamReadable
	{
		/// <summary>
		/// Starts as an uncompressed "FWS" header; every other property stays at its default of
		/// zero.
		/// </summary>
		public SwfHeader()
		{
			this.Signature[0] = (byte)'F';
			this.Signature[1] = (byte)'W';
			this.Signature[2] = (byte)'S';
		}

		/// <summary>
		/// Also starts with the uncompressed "FWS" signature; the compressed signature is set only
		/// by WriteSwfCompressed or by reading a "CWS" file.
		/// </summary>
		public SwfHeader(byte version, uint fileLength, System.Drawing.Rectangle frameSize, float frameRate, ushort frameCount)
		{
			this.Version = version;
			this.FileLength = fileLength;
			this.FrameSize = frameSize;
			this.FrameRate = frameRate;
			this.FrameCount = frameCount;
			this.Signature[0] = (byte)'F';
			this.Signature[1] = (byte)'W';
			this.Signature[2] = (byte)'S';
		}

		public byte Version
		{
			get;
			set;
		}
		public uint FileLength
		{
			get;
			set;
		}
		public System.Drawing.Rectangle FrameSize
		{
			get;
			set;
		}
		public float FrameRate
		{
			get;
			set;
		}
		/// <summary>
		/// True when the first signature byte is 'C', as after WriteSwfCompressed or after reading
		/// a compressed file.
		/// </summary>
		public bool Compressed
		{
			get
			{
				if ((Signature == null) || (Signature.Length == 0))
					throw new InvalidOperationException("Signature is not set");
				return Signature[0] == (byte)'C';
			}
		}
		public ushort FrameCount
		{
			get;
			set;
		}
		/// <summary>
		/// Always three bytes; the private setter lets only this class replace the array.
		/// </summary>
		public byte[] Signature
		{
			get;
			private set;
		} = new byte[3];

        /// <summary>
        /// Writes both halves back to back, which is the uncompressed layout.
        /// </summary>
        public void Write(BitStreamWriter writer)
		{
			this.WriteBegin(writer);
			this.WriteEnd(writer);
		}

		/// <summary>
		/// These eight bytes are written raw even in a compressed file.
		/// </summary>
		public void WriteBegin(BitStreamWriter writer)
		{
			writer.Write(Signature[0]);  
			writer.Write(Signature[1]);  
			writer.Write(Signature[2]);  
			writer.Write(Version);
			writer.Write(FileLength);
		}

		/// <summary>
		/// The rectangle is bit-packed, so it is aligned before the byte-sized rate and count, and
		/// aligned again so the next tag starts on a byte boundary.
		/// </summary>
		public void WriteEnd(BitStreamWriter writer)
		{
			SwfUtility.Write(writer, FrameSize);
			writer.Align();
			writer.Write(((ushort)BitOps.ToFixedBits16(FrameRate)));
			writer.Write(FrameCount);
			writer.Align();
		}

		/// <summary>
		/// FileLength is taken as stored, which for a compressed file counts the uncompressed size.
		/// </summary>
		public void ReadBegin(BitStreamReader stream)
		{
			Signature[0] = stream.ReadByte();  
			Signature[1] = stream.ReadByte();  
			Signature[2] = stream.ReadByte();  
			
			Version = stream.ReadByte();
			FileLength = stream.ReadDWord();
			stream.Align();
		}

        /// <summary>
        /// Must read from the stream holding the decompressed remainder when the signature starts
        /// with 'C'.
        /// </summary>
        public void ReadEnd(BitStreamReader stream)
		{
			FrameSize = SwfUtility.ReadRect(stream);
			stream.Align();

            FrameRate = BitOps.FromFixedBits((short)stream.ReadWord());
			FrameCount = stream.ReadWord();
			stream.Align();
		}
	
		public void Read(BitStreamReader stream)
		{
			this.ReadBegin(stream);
			this.ReadEnd(stream);
		}

		public static void WriteSwf(System.IO.Stream output, SwfHeader header, byte[] data)
		{
			using (MemoryStream st = new MemoryStream(data, 0, data.Length, false, true))
				WriteSwf(output, header, st);
		}

		public static void WriteSwf(System.IO.Stream output, SwfHeader header, System.IO.Stream data)
		{
			WriteSwf(output, header, null, data);
		}

		/// <summary>
		/// Mutates header.FileLength, for example to 1025 when the header and attributes take 25
		/// bytes and data.Length is 1000.
		/// </summary>
		public static void WriteSwf(System.IO.Stream output, SwfHeader header, Tags.Control.FileAttributes attributes, System.IO.Stream data)
		{
			// we have to write this into a temp stream first, because we need to
			// know the total length of the file in the header itself
			using (NativeMemoryStream mtemp = new NativeMemoryStream())
			{
				BitStreamWriter writer = new BitStreamWriter(mtemp);
				header.Write(writer);
				if (attributes != null)
					writer.Write(attributes);
				// Uses data.Length, so the whole body stream is counted whatever its current
				// position.
				header.FileLength = (uint)mtemp.Position + (uint)data.Length;
				writer = new BitStreamWriter(output);
				
                // Writes the header again, now carrying the computed length, to the real output.
                writer.Write(header);
				writer.Align();
				writer.Flush();

				if (attributes != null)
				{
					writer.Write(attributes);
					writer.Align();
					writer.Flush();
				}

				// Write the rest of the SWF
				data.FullCopyTo(output);
			}
		}

		public static void WriteSwfCompressed(System.IO.Stream output, SwfHeader header, byte[] data)
		{
			using (MemoryStream ms = new MemoryStream(data))
				WriteSwfCompressed(output, header, ms);
		}

		public static void WriteSwfCompressed(System.IO.Stream output, SwfHeader header, System.IO.Stream data)
		{
			WriteSwfCompressed(output, header, null, data);
		}

		/// <summary>
		/// Mutates the header: FileLength gets the uncompressed total, and the signature is left as
		/// "CWS" after the call.
		/// </summary>
		public static void WriteSwfCompressed(System.IO.Stream output, SwfHeader header, Tags.Control.FileAttributes attributes, System.IO.Stream data)
		{
			using (var fileAttrBlock = new NativeMemoryStream())
			{
				BitStreamWriter fileAttrBitStreamWriter = new BitStreamWriter(fileAttrBlock);
				header.Write(fileAttrBitStreamWriter);
				if (attributes != null)
					fileAttrBitStreamWriter.Write(attributes);
				// The length counts uncompressed bytes, measured before any deflating.
				header.FileLength = (uint)fileAttrBlock.Position + (uint)data.Length;
				header.Signature = new byte[] { (byte)'C', (byte)'W', (byte)'S' };

				BitStreamWriter writer = new BitStreamWriter(output);
				// Only the begin half goes to the output raw; everything after it is deflated.
				header.WriteBegin(writer);
				writer.Align();
				writer.Flush();

				using (var dataBlock = new SparseMemoryStream())
				{
					// The false argument keeps the zlib header and footer around the deflated
					// data.
					Deflater deflater = new Deflater(-1 /*Deflater.DEFAULT_COMPRESSION*/, false);
					var outstream = new DeflaterOutputStream(dataBlock, deflater);
					writer = new BitStreamWriter(outstream);
					header.WriteEnd(writer);
					writer.Flush();

					if (attributes != null)
					{
						writer.Write(attributes);
						writer.Align();
						writer.Flush();
					}

					// The body is rewound here, so it is copied from its start.
					data.Position = 0;
					StreamHelper.Copy(data, outstream, ScratchFile.ScratchBytes);
					// Finish flushes the remaining deflated bytes into dataBlock without closing
					// it; it must come before dataBlock is rewound and copied.
					outstream.Finish();

					dataBlock.Position = 0;
					StreamHelper.Copy(dataBlock, output, ScratchFile.ScratchBytes);
				}
			}
		}
	}

}
