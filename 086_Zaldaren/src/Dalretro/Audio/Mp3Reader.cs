/*
 * Reads MPEG audio from a stream, with this reader serving as its own `BinaryReader`. `ReadFormat`
 * skips any ID3v2 tag, then scans for the first byte sequence that passes the frame-header check.
 * It caches the resulting ACM format handle, and `_pos` records where that first frame starts.
 * Every read and length method measures offsets from `_pos`, which is why each one calls
 * `ReadFormat` first. Seeks after the start are moved forward to the next valid frame by
 * `GetFormatPos`.
 */
using System;
using System.IO;
using Dalretro.Audio;
using Zaldaren.IO;

namespace Dalretro.Audio
{
        #region Mp3Reader
        public class Mp3Reader : AudioReader
    {
        private IntPtr _format = IntPtr.Zero;
        private int _pos;
        #region Constructors
        public Mp3Reader(Stream input)
            : base(input)
        {
        }
        #endregion

        /// <summary>
        /// Decodes nothing itself. It writes the raw MP3 data, starting at the first frame, into a
        /// WAVE container whose format block comes from the MP3 format.
        /// </summary>
        public void MakeWave(Stream stream)
        {
            IntPtr wf = ReadFormat();
            byte[] data = ReadData();
            WaveFormat swf = AudioCompressionManager.GetWaveFormat(wf);
            WaveWriter waveWriter = new WaveWriter(stream, AudioCompressionManager.FormatBytes(wf));
            waveWriter.Write(data);
        }

        #region [ Static Defs ]
        private static int[,] m_dwCoefficients = new int[,]{ {12, 144, 144}, {12, 144, 72}  };
        private static int[] m_dwSlotSizes = new int[]{ 4, 1, 1 };
        /// <summary>
        /// Indexed by the header's two version bits: row 0 is MPEG 2.5, row 1 (reserved) is all
        /// zeros, row 2 is MPEG 2 and row 3 is MPEG 1.
        /// </summary>
        private static int[,] SamplingRates = new int[,]{{ 11025, 12000, 8000},{0, 0, 0},{22050, 24000, 16000 },
      {44100, 48000, 32000 }};
        /// <summary>
        /// Values are in kbit/s and indexed [table, layer, bitrate index]. Table 0 is MPEG-1 and
        /// table 1 is MPEG-2/2.5, where Layers II and III share one row. Index 0 is the free-format
        /// entry.
        /// </summary>
        private static short[,,] Bitrates = new short[,,]  
        {{{0,  32,  64,  96,  128,  160,  192,  224,  256,  288,  320,  352,  384,  416,  448},//Layer1
          {0,  32,  48,  56,  64,  80,  96,  112,  128,  160,  192,  224,  256,  320,  384},//                          Layer2
          {0,  32,  40,  48,  56,  64,  80,  96,  112,  128,  160,  192,  224,  256,  320}},//         Layer3
        {{0,  32,  48,  56,  64,  80,  96,  112,  128,  144,  160,  176,  192,  224,  256},//Layer1
          {0,  8,  16,  24,  32,  40,  48,  56,  64,  80,  96,  112,  128,  144,  160},//                            Layer2_tmp
          {0,  8,  16,  24,  32,  40,  48,  56,  64,  80,  96,  112,  128,  144,  160}}};//         Layer3_tmp
        #endregion

        /// <summary>
        /// Reads 10 bytes. If they start with "ID3", the reader skips the whole tag and its length
        /// is returned; otherwise it rewinds the 10 bytes and returns 0.
        /// </summary>
        private static int Id3v2TagLen(BinaryReader reader)
        {
            byte[] head = reader.ReadBytes(10);
            if (head[0] == 'I' && head[1] == 'D' && head[2] == '3')
            {
                // The four size bytes carry 7 bits each, plus 10 for the header, plus 10 more when
                // flag bit 4 (footer present) is set. For example, size bytes 00 00 02 01 give
                // 2×128+1 = 257, so the tag is 267 bytes and 257 more are skipped.
                int tg_size = head[6] * 2097152 + head[7] * 16384 + head[8] * 128 + head[9] + ((head[5] & 16) == 16 ? 20 : 10);
                reader.BaseStream.Position += tg_size - 10;
                return tg_size;
            }
            reader.BaseStream.Position -= 10;
            return 0;
        }

        /// <summary>
        /// Returns the cached handle when it is set. Otherwise it starts from the beginning of the
        /// stream, steps past any ID3v2 tag, and scans in 1000-byte blocks.
        /// </summary>
        public override IntPtr ReadFormat()
        {

            if (_format != IntPtr.Zero)
                return _format;


            BaseStream.Seek(0, SeekOrigin.Begin);
            Id3v2TagLen(this);
            const int blockSize = 1000;

            

            return GetFormat(blockSize);
                
                
            
        }

    

		/// <summary>
		/// Finds the absolute offset of the first valid frame header at or after `prevPos`, without
		/// touching the cached format. It returns -1 when fewer than 4 bytes remain. Any exception,
		/// including a bad seek, becomes `Mp3ReaderException`.
		/// </summary>
		private static int GetFormatPos(int blockSize, BinaryReader br, int prevPos)
        {

            br.BaseStream.Seek(prevPos, SeekOrigin.Begin);
                
            while (true)
            {
                try
                {
                    byte[] bytes = br.ReadBytes(blockSize);

                    if (bytes.Length < 4)
                        return -1;

                    for (int i = 0; i < bytes.Length - 3; i++)
                    {

						if (IsHeader(bytes, i))
						{
							if (GetMp3Format(bytes, i) != IntPtr.Zero)
							{
                                
								long position = prevPos + i;
								
                                return (int)position;
							}
						}
                        

                    }
                    // Moves forward 3 bytes short of the block end, because the inner loop cannot
                    // test a header that starts in a block's last 3 bytes.
                    prevPos += bytes.Length - 3;
                    br.BaseStream.Seek(prevPos, SeekOrigin.Begin);
                }
                catch (Exception)
                {
                    throw new Mp3ReaderException("Error mp3 header");
                }
            }
        }

		/// <summary>
		/// Scans forward from the current position, which lies just past any ID3v2 tag. It returns
		/// `IntPtr.Zero` when the stream ends with no valid header.
		/// </summary>
		private IntPtr GetFormat(int blockSize)
        {
            int prevPos = 0;


            while (true)
            {
                try
                {
                    // Steps back 3 bytes before each read after the first, so that a header split
                    // across two blocks is still seen whole.
                    if (this.BaseStream.Position > 3)
                    {
                        this.BaseStream.Seek(-3, SeekOrigin.Current);
                    }
                    byte[] bytes = this.ReadBytes(blockSize);

                    if (bytes.Length < 4)
                        return IntPtr.Zero;

                    for (int i = 0; i < bytes.Length - 3; i++)
                    {

                        if (IsHeader(bytes, i))
                        {
                            IntPtr format = GetMp3Format(bytes, i);
                            
                            if (format != IntPtr.Zero)
                            {
                                _format = format;
                                // Converts the in-block index back to an absolute stream offset:
                                // the position after the read, minus the block length, plus `i`.
                                _pos = (int)(this.BaseStream.Position - bytes.Length + i);
    							
                                return format;
                            }
                        }

                    }
                    prevPos += bytes.Length - 3;
                }
                catch (Exception)
                {
                    throw new Mp3ReaderException("Error mp3 header");
                }
            }
        }

        /// <summary>
        /// Requires 0xFF followed by a byte whose top 3 bits are set, giving the 11-bit frame sync,
        /// and rejects bitrate index 15.
        /// </summary>
        internal static bool IsHeader(byte[] bytes, int startIndex)
        {
            return (bytes[startIndex] == 255 &&
            ((bytes[1+startIndex] & 0xE0) == 0xE0) //  sync
            && (!((bytes[2 + startIndex] & 0xF0) == 0xF0))); //  bitrate != 15
        }

        /// <summary>
        /// Returns `IntPtr.Zero` for reserved field values. Layer bits 0 give layer index 3, and
        /// sample-rate index 3 goes past the table's columns; both cause an
        /// `IndexOutOfRangeException`. The reserved version gives a sample rate of 0, so frame-size
        /// division throws. A header is also rejected when the spot one frame later lies inside the
        /// buffer but holds no header.
        /// </summary>
        internal static IntPtr GetMp3Format(byte[] bytes, int startIndex)
        {
            try
            {
                // Channel-mode bits equal to 3 mean mono; every other mode is counted as two
                // channels.
                short channelCount = ((bytes[3 + startIndex] >> 6) & 3) == 3 ? (short)1 : (short)2;
                int tmpLSF = (bytes[1 + startIndex] >> 3) & 3;
                int tmpLayer = (bytes[1 + startIndex] >> 1) & 3;
                int tmpBitrate = ((bytes[2 + startIndex] >> 4) & 0x0F);
                int bitrateTable = tmpLSF != 3 ? 1 : 0;
                short tmpBitrate2 =
                    Bitrates[bitrateTable, 3 - tmpLayer, tmpBitrate];
                int tmpSamplingRate = ((bytes[2 + startIndex] >> 2) & 3);
                int tmpSamplingRate2 = SamplingRates[tmpLSF, tmpSamplingRate];

                // Inverts the version bits into a row index: 0 for MPEG-1, 1 for any other
                // version.
                uint LSF = (uint)tmpLSF == 3 ? 0U : 1U;
                uint Layer = (uint)(3 - tmpLayer);
                
                uint PaddingFlag = (uint)(bytes[2+startIndex] >> 1) & 1;
          
                try
                {
                    int frameSize = CalcFrameSize(
                    (int)LSF, (int)Layer, (int)tmpBitrate2, (int)tmpSamplingRate2, (int)PaddingFlag);
                    // The follow-up check is skipped when the next frame would start too near the
                    // end of the buffer, so a lone frame at the end of a block is accepted.
                    if (startIndex + frameSize + 2 < bytes.Length && !IsHeader(bytes, startIndex + frameSize))
                        return IntPtr.Zero;
                }
                catch
                {
                    return IntPtr.Zero;
                }
                return AudioCompressionManager.GetMp3Format(channelCount, tmpBitrate2, tmpSamplingRate2);
            }
            catch (IndexOutOfRangeException)
            {
                return IntPtr.Zero;
            }
        }

        

        /// <summary>
        /// Integer arithmetic throughout. For example, MPEG-1 Layer III at 128 kbit/s and 44100 Hz
        /// with no padding gives 144×128000/44100 = 417, times slot size 1, so 417 bytes.
        /// </summary>
        private static int CalcFrameSize(int m_bLSF, int m_Layer, int m_dwBitrate, int m_dwSamplesPerSec, int m_dwPaddingSize)
        {

            //  IMPORTANT LAYER NUMBERS the actual values are:
            //   Layer 1 = 0
            //   Layer 2 = 1
            //   Layer 3 = 2


            return (int)((((m_dwCoefficients[m_bLSF, m_Layer] * m_dwBitrate * 1000) / m_dwSamplesPerSec) + m_dwPaddingSize) * m_dwSlotSizes[m_Layer]);
        }

        public override byte[] ReadData(int skipSeconds)
        {
            // Skip offsets are relative to the first frame: seconds are converted to bytes, and
            // ReadDataInBytes adds _pos (the first frame).
            int skipBytes = AudioCompressionManager.Seconds2Bytes(AudioCompressionManager.GetWaveFormat(ReadFormat()), skipSeconds);
            return ReadDataInBytes(skipBytes);
        }

        /// <summary>
        /// The requested offset, relative to the first frame, is moved forward to the next valid
        /// frame. When none is found, `GetFormatPos` returns -1, the sum becomes negative and an
        /// empty array is returned. `_pos` is 0 until `ReadFormat` has run.
        /// </summary>
        public override byte[] ReadDataInBytes(int skipBytes)
        {
            skipBytes = GetFormatPos(1000, this, skipBytes + _pos) - _pos;
            if (skipBytes + _pos < 0)
                return Array.Empty<byte>();
                this.BaseStream.Seek(skipBytes + _pos, SeekOrigin.Begin);
                // Reads everything from the adjusted offset to the end of the stream.
                int count = (int)(this.BaseStream.Length - skipBytes - _pos);
                return ReadBytes(count);
        }

        public override byte[] ReadData()
        {
            return ReadData(0);
        }

        /// <summary>
        /// Unlike `ReadDataInBytes(int)`, this does not snap to a frame boundary. It reads from the
        /// exact byte offset that the seconds convert to.
        /// </summary>
        public override byte[] ReadData(int skipSeconds, int readSeconds)
        {

            WaveFormat waveFormat = AudioCompressionManager.GetWaveFormat(ReadFormat());
            int skipBytes = AudioCompressionManager.Seconds2Bytes(waveFormat, skipSeconds) + _pos;
            // `int.MaxValue` means read to the end of the stream and bypasses the conversion.
            int readBytes = readSeconds == int.MaxValue ? int.MaxValue : AudioCompressionManager.Seconds2Bytes(waveFormat, readSeconds);



            int length = (int)this.BaseStream.Length;
            int dataLength = length - skipBytes;
            if (length == -1 || dataLength <= 0)
                return Array.Empty<byte>();
            // The read is capped at what remains after the skip point. A skip at or past the end
            // returns an empty array.
            if (dataLength > readBytes)
                dataLength = readBytes;
            byte[] bs = new byte[dataLength];
            this.BaseStream.Seek(skipBytes, SeekOrigin.Begin);
            Zaldaren.IO.StreamExtensions.ReadExactly(this.BaseStream, bs, 0, bs.Length);
            return bs;
        }
        
        /// <summary>
        /// Same clamping as the seconds-based overload, but the caller supplies byte counts
        /// directly, measured from the first frame.
        /// </summary>
        public override byte[] ReadDataInBytes(int skipBytes, int readBytes)
        {
            ReadFormat();
            skipBytes = skipBytes + _pos;
            int length = (int)this.BaseStream.Length;
            int dataLength = length - skipBytes;
            if (length == -1 || dataLength <= 0)
                return Array.Empty<byte>();
            if (dataLength > readBytes)
                dataLength = readBytes;
            byte[] bs = new byte[dataLength];
            this.BaseStream.Seek(skipBytes, SeekOrigin.Begin);
            Zaldaren.IO.StreamExtensions.ReadExactly(this.BaseStream, bs, 0, bs.Length);
            return bs;
        }

        /// <summary>
        /// Counts the bytes from the first frame to the end of the stream, excluding any ID3v2 tag
        /// in front.
        /// </summary>
        public override int GetLengthInBytes()
        {
            ReadFormat();
            return (int)BaseStream.Length- _pos;
        }

        public override int GetDurationInMS()
        {
            if (BaseStream.Length == 0)
                return 0;
            WaveFormat wf = AudioCompressionManager.GetWaveFormat(ReadFormat());
            // The multiplication is done in `long` so large files do not overflow. For example,
            // 160,000 bytes after the first frame at 16,000 bytes per second gives 10,000 ms.
            return (int)((((int)BaseStream.Length - _pos) * 1000L) / wf.nAvgBytesPerSec);
        }

        public ID3v1 ReadID3v1Tag()
        {
            return AudioCompressionManager.ReadID3v1(this);
        }
    }
        #endregion
}
