/*
 * Defines the video tags and their payloads. DefineVideoStream (code 60) describes a stream, and
 * VideoFrame (code 61) carries one frame's packet for it. When reading, VideoFrame finds its
 * DefineVideoStream by ID in the reader context's "characters" dictionary, which SwfReader fills
 * as each ICharacter tag is read. The stream definition must therefore come before its frames. The
 * stream's codec decides whether a frame is parsed as a ScreenVideoPacket or kept as raw bytes in
 * an UnknownVideoPacket. ImageBlock stores one deflated block behind a 16-bit length, and
 * AudioData packs sound parameters into a byte ahead of subclass data.
 */
using System;
using System.Collections;
using System.Drawing;
using Zaldaren.IO;
using System.IO;
using Zaldaren.SwfSource.Tags.Sounds;
using Zaldaren.SwfSource.Tags.Video.ScreenVideo;

namespace Zaldaren.SwfSource.Tags.Video
{
    #region AudioData

    /// <summary>
    /// The packed fields take 4 + 2 + 1 + 1 bits, exactly one byte, before the subclass writes its
    /// data.
    /// </summary>
    public abstract class AudioData : IBitStreamWriteable
    {
        #region Properties

        private SoundFormat _format;

        public SoundFormat Format
        {
            get { return _format; }
            set { _format = value; }
        }

        private SoundBits _bits;

        public SoundBits Bits
        {
            get { return _bits; }
            set { _bits = value; }
        }

        private bool _stereo;

        public bool Stereo
        {
            get { return _stereo; }
            set { _stereo = value; }
        }

        private SoundRate _rate;

        public SoundRate Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }

        #endregion

        #region Write

        public void Write(BitStreamWriter writer)
		{
			writer.WriteBits((byte)_format, 4);
			writer.WriteBits((byte)_rate, 2);
			writer.WriteBits((byte)_bits, 1);
			writer.Write(_stereo);
			WriteData(writer);
		}

		protected abstract void WriteData(BitStreamWriter writer);

		#endregion
    }

    #endregion AudioData

    #region DefineVideoStream

    /// <summary>
    /// The body has a fixed layout of four 16-bit words, then a flags byte, then a codec byte.
    /// </summary>
    public sealed class DefineVideoStream : TagBase, ICharacter
    {
        public DefineVideoStream() : base(60)
        {}

        #region Properties

        private ushort _characterID;

        public ushort CharacterID
        {
            get { return _characterID; }
            set { _characterID = value; }
        }

        private ushort _numFrames;

        public ushort NumFrames
        {
            get { return _numFrames; }
            set { _numFrames = value; }
        }

        private Size _size;

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        private bool _smoothing;

        public bool Smoothing
        {
            get { return _smoothing; }
            set { _smoothing = value; }
        }

        private Deblocking _deblocking;

        public Deblocking Deblocking
        {
            get { return _deblocking; }
            set { _deblocking = value; }
        }

        private VideoCodec _codec;

        public VideoCodec Codec
        {
            get { return _codec; }
            set { _codec = value; }
        }

        /// <summary>
        /// 2 + 2 + 2 + 2 bytes of words plus 1 flags byte plus 1 codec byte gives 10.
        /// </summary>
        public override uint Length => 10;

        #endregion

        #region Content

        protected override void WriteContent(BitStreamWriter stream)
        {
            stream.Write(_characterID);
            stream.Write(_numFrames);
            stream.Write((ushort)_size.Width);
            stream.Write((ushort)_size.Height);
            // The reserved bits are written back as they were read, so a read/write round trip
            // keeps them.
            stream.WriteBits(_reserved0, 5);
            stream.WriteBits((byte)_deblocking, 2);
            stream.Write(_smoothing);
            stream.Write((byte)_codec);
        }

        private byte _reserved0;

        protected override void ReadContent(BitStreamReader stream)
        {
            _characterID = stream.ReadCharacterID();
            _numFrames = stream.ReadWord();
            // Width is read before height, matching the write order.
            _size = new Size((int)stream.ReadWord(), (int)stream.ReadWord());
            _reserved0 = (byte)stream.ReadBits(5);
            _deblocking = (Deblocking)stream.ReadBits(2);
            _smoothing = stream.ReadBit();
            _codec = (VideoCodec)stream.ReadByte();
        }

        #endregion
    }

    #endregion DefineVideoStream

    #region VideoFrame

    /// <summary>
    /// Stream must be set before writing, because WriteContent takes both the character ID and the
    /// codec from it.
    /// </summary>
    public sealed class VideoFrame : TagBase
	{
		public VideoFrame() : base(61)
		{
			AutoCalcLength = true;
		}

		#region Properties

		private DefineVideoStream _stream;

		public DefineVideoStream Stream
		{
			get	{ return _stream; }
			set	{ _stream = value; }
		}

		private VideoPacket _packet;

		public VideoPacket Packet
		{
			get	{ return _packet; }
			set	{ _packet = value; }
		}

		private ushort _frameNum;

		public ushort FrameNum
		{
			get	{ return _frameNum; }
			set	{ _frameNum = value; }
		}
		
		#endregion

		#region Content

		protected override void WriteContent(BitStreamWriter stream)
		{		
			stream.Write(_stream.CharacterID);
			stream.Write(_frameNum);
			// Screen video streams require a ScreenVideoPacket; for other codecs any VideoPacket
			// is written as is.
			if (_stream.Codec == VideoCodec.ScreenVideo && !(_packet is ScreenVideoPacket))
			{
				throw new InvalidOperationException("Invalid packet type");
			}
			stream.Write(_packet);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			ushort characterId = stream.ReadWord();
			// The referenced DefineVideoStream must already sit in the context dictionary from an
			// earlier tag.
			_stream = ((System.Collections.IDictionary)stream.Context["characters"])[characterId] as DefineVideoStream;
			_frameNum = stream.ReadWord();
			stream.Align();
			if (_stream.Codec == VideoCodec.ScreenVideo)
			{
				_packet = new ScreenVideoPacket();
				stream.Read(_packet);
			}
			else
			{
				// The packet is whatever follows the two 16-bit fields; for example, a tag Length
				// of 1004 leaves a 1000-byte packet.
				int packetLength = (int)Length - 4/*sizeof(ushort)*2*/;
				byte[] packet = new byte[packetLength];
				stream.Stream.Read(packet, 0, packetLength);
				_packet = new UnknownVideoPacket(packet);
			}
		}
		#endregion
	}
	#endregion
}

namespace Zaldaren.SwfSource.Tags.Video
{

    #region UnknownVideoPacket

    /// <summary>
    /// Keeps an unparsed packet as raw bytes; it is write-only, so it is built from bytes, as
    /// VideoFrame does.
    /// </summary>
    public sealed class UnknownVideoPacket : VideoPacket
    {
        #region Properties

        private byte[] _data;

        public byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        #endregion

        public UnknownVideoPacket()
        {
        }

        public UnknownVideoPacket(byte[] data)
        {
            _data = data;
        }


        public override void Read(BitStreamReader stream)
        {
            throw new NotSupportedException();
        }

        public override void Write(BitStreamWriter stream)
        {
            // Aligns, then writes the bytes straight to the underlying stream, bypassing bit
            // packing.
            stream.Align();
            stream.Stream.Write(_data, 0, _data.Length);
        }
    }
    #endregion
}
namespace Zaldaren.SwfSource.Tags.Video
{

    #region VideoPacket

    /// <summary>
    /// Base for frame payloads that can be both read and written through the bit streams.
    /// </summary>
    public abstract class VideoPacket : IBitStreamWriteable, IBitStreamReadable
    {
        public abstract void Write(BitStreamWriter writer);

        public abstract void Read(BitStreamReader stream);
    }
    #endregion
}
namespace Zaldaren.SwfSource.Tags.Video.ScreenVideo
{

    #region ImageBlock

    /// <summary>
    /// Data holds uncompressed bytes; on the wire the block is a 16-bit length followed by that
    /// many zlib bytes, and a length of 0 means an empty block.
    /// </summary>
    public sealed class ImageBlock : IBitStreamWriteable, IBitStreamReadable
    {

        public byte[] Data { get; set; }

        public void Write(BitStreamWriter writer)
        {
            if (Data.Length > 0)
            {
                ICSharpCode.SharpZipLib.Zip.Compression.Deflater deflater =
                                new ICSharpCode.SharpZipLib.Zip.Compression.Deflater(
                                    ICSharpCode.SharpZipLib.Zip.Compression.Deflater.BEST_COMPRESSION, false);
                                        // Deflate is pretty fast, so best compression is no big deal

                // Deflate the image
                deflater.SetInput(Data, 0, Data.Length);
                deflater.Finish();
                // The buffer starts at 1.5 times the input, for example 1500 bytes for 1000, and
                // doubles whenever it fills before deflating ends.
                byte[] buffer = new byte[Data.Length * 3 / 2]; // just to be safe
                int written = 0;
                while (!deflater.IsFinished)
                {
                    if (written == buffer.Length)
                        Array.Resize(ref buffer, buffer.Length * 2);
                    written += deflater.Deflate(buffer, written, buffer.Length - written);
                }
                int length = (int)deflater.TotalOut;

                // Write out length and compressed data
                writer.WriteBits((uint)length, 16);
                writer.Align();
                writer.Stream.Write(buffer, 0, length);
                writer.Stream.Flush();
            }
            else
            {
                // An empty block is only the zero length with no payload, which Read turns back
                // into an empty array.
                writer.WriteBits(0u, 16);
            }
        }

        public void Read(BitStreamReader reader)
        {
            int compressedLength = (ushort)reader.ReadBits(16);
            if (compressedLength == 0)
            {
                Data = new byte[0];
                return;
            }
            // The end is recorded up front because the inflater buffers input and may read past
            // the block.
            int endOfBlock = (int)reader.Stream.Position + compressedLength;

            using (Zaldaren.IO.NativeMemoryStream decompressed = new NativeMemoryStream())
            {
                // IsStreamOwner is false, so disposing the inflater leaves reader.Stream open for
                // the following data.
                using (ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream inflater
                        = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(
                                            reader.Stream) { IsStreamOwner = false })
                {
                    byte[] buffer = new byte[100];
                    int actual;
                    while ((actual = inflater.Read(buffer, 0, 100)) != 0)
                        decompressed.Write(buffer, 0, actual);

                    Data = decompressed.ToArray();
                }
            }

            // Repositions to just after the compressed bytes, undoing any read-ahead by the
            // inflater.
            reader.Stream.Position = endOfBlock;
        }
    }
    #endregion ImageBlock

    #region ImageBlockCollection

    /// <summary>
    /// A typed CollectionBase list of ImageBlock items; each member forwards to the inner list.
    /// </summary>
    public sealed class ImageBlockCollection : System.Collections.CollectionBase
	{
		public int Add(ImageBlock style)
		{
			return List.Add(style);
		}

		public void Insert(int i, ImageBlock value)
		{
			List.Insert(i, value);
		}

		public void Remove(ImageBlock value)
		{
			List.Remove(value);
		}

		public ImageBlock this[int i]
		{
			get { return (ImageBlock)List[i]; }
			set { List[i] = value; }
		}

		public int IndexOf(ImageBlock s)
		{
			return List.IndexOf(s);
		}
	}
	#endregion ImageBlockCollection

}
