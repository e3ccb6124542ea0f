/*
 * Reads Core Audio Format files. ReadFormat parses the file header and desc chunk into a cached
 * format handle and records whether PCM data is big-endian. ReadDataSize finds the data chunk and
 * sets headerSize. The reading methods turn seconds into bytes at the format's average rate, clip
 * the request to the stream end, and byte-swap 16-bit data when needed. ReadFormat has to have run
 * before the swap decision, and ReadDataInBytes makes sure it has.
 */
using System;
using System.IO;

namespace Dalretro.Audio
{
    public class CafReader : AudioReader
    {
        /// <summary>
        /// Offset of the first sample byte; zero means the data chunk has not been located yet.
        /// </summary>
        private int headerSize = 0;
        /// <summary>
        /// Set by ReadFormat. When true, 16-bit data is byte-swapped on read.
        /// </summary>
        private bool reversedData = false;

        public CafReader(Stream input) 
            : base(input)
        {
        }

        private IntPtr _Format = IntPtr.Zero;

        /// <summary>
        /// Returns the cached handle, or parses header, desc chunk and format description from
        /// offset 0.
        /// </summary>
        public override IntPtr ReadFormat()
        {
            if (_Format != IntPtr.Zero)
            {
                return _Format;
            }

            BaseStream.Position = 0;

            CafUtil.CAFFileHeader fileheader = CafUtil.CAFFileHeader.Read(this);

            CafUtil.ReadChunk64(this, "desc");

            CafUtil.CAFAudioFormat format = CafUtil.CAFAudioFormat.Read(this);

            // Flag bit 2 is CAF's little-endian PCM flag; without it the data is big-endian.
            reversedData = (format.mFormatFlags  & 2) == 0;
            
            if (format.CheckFormat("lpcm"))
            {
                _Format = AudioCompressionManager.GetPcmFormat((short)format.mChannelsPerFrame,
                    (short)format.mBitsPerChannel, (int)format.mSampleRate);
                return _Format;
            }
            else if (format.mFormatID == CafUtil.FourccBytes("alaw"))
            {
                // Compressed IDs take the first compression-manager entry for the tag, channels
                // and rate, and the sample rate is truncated to int.
                FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                {
                    wFormatTag = WaveFormat.WAVE_FORMAT_ALAW,
                    nChannels = (short) format.mChannelsPerFrame,
                    nSamplesPerSec = (int) format.mSampleRate
                });

                _Format = formats[0].FormatHandle;
                return _Format;
            }
            else if (format.mFormatID == CafUtil.FourccBytes("ulaw"))
            {
                //announced in the caf spec but I don't see this
                FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                {
                    wFormatTag = WaveFormat.WAVE_FORMAT_MULAW,
                    nChannels = (short)format.mChannelsPerFrame,
                    nSamplesPerSec = (int)format.mSampleRate
                });

                _Format = formats[0].FormatHandle;
                return _Format;
            }
            else if (format.mFormatID == CafUtil.FourccBytes("ima4"))
            {
                FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                {
                    wFormatTag = 0x11, //IMA ADPCM
                    nChannels = (short)format.mChannelsPerFrame,
                    nSamplesPerSec = (int)format.mSampleRate
                });

                _Format = formats[0].FormatHandle;
                return _Format;
            }

            // Any other format ID throws instead of returning zero, and nothing is cached.
            throw new Exception();
        }

        /// <summary>
        /// Returns the data chunk's sample byte count, or -1 when there is none.
        /// </summary>
        private int ReadDataSize()
        {
            if (SeekData())
            {
                // The data chunk begins with a 32-bit edit count, so headerSize points past it and
                // those 4 bytes are not counted as part of the data.
                UInt64 size = CafUtil.ReverseBytes(ReadUInt64());
                if (size >= 4)
                {
                    size -= 4;
                }

                headerSize = (int)BaseStream.Position + 4; //provision for :mChunkSize

                // The count is clamped to the bytes left in the stream and to int range; a
                // 1004-byte chunk yields 1000 bytes when that many remain.
                ulong available = (ulong)Math.Max(0L, BaseStream.Length - headerSize);
                if (size > available)
                {
                    size = available;
                }

                return (int)Math.Min(size, (ulong)int.MaxValue);
            }

            return -1; // Cannot find data chunk
        }

        /// <summary>
        /// Rescans from the start on every call, moving the stream position.
        /// </summary>
        private bool SeekData()
        {
            BaseStream.Seek(0, SeekOrigin.Begin);

            return CafUtil.SeekChunk(this, "data");
        }

        /// <summary>
        /// The long cast keeps size*1000 in range; for example, 176400 bytes at 176400 bytes per
        /// second gives 1000 ms.
        /// </summary>
        public override int GetDurationInMS()
        {
            GetLengthInBytes();
            WaveFormat format = AudioCompressionManager.GetWaveFormat(ReadFormat());
            int size = ReadDataSize();
            return (int)((long)size * 1000 / format.nAvgBytesPerSec);
        }

        public override int GetLengthInBytes()
        {
            return ReadDataSize();
        }

        public override byte[] ReadData()
        {
            return ReadData(0);
        }

        public override byte[] ReadData(int skipSeconds)
        {
            WaveFormat format = AudioCompressionManager.GetWaveFormat(ReadFormat());

            int skipBytes = skipSeconds * format.nAvgBytesPerSec;

            return ReadDataInBytes(skipBytes);
        }

        public override byte[] ReadDataInBytes(int skipBytes)
        {
            // The length floors at zero when the skip passes the end or no data chunk gives -1.
            int len = Math.Max(0, GetLengthInBytes() - skipBytes);

            return ReadDataInBytes(skipBytes, len);
        }

        public override byte[] ReadData(int skipSeconds, int readSeconds)
        {
            WaveFormat format = AudioCompressionManager.GetWaveFormat(ReadFormat());

            int skipBytes = skipSeconds * format.nAvgBytesPerSec;
            int readBytes = readSeconds * format.nAvgBytesPerSec;

            return ReadDataInBytes(skipBytes, readBytes);
        }

        public override byte[] ReadDataInBytes(int skipBytes, int readBytes)
        {
            // headerSize is only known after the data chunk search, so the search runs on first
            // use.
            if (headerSize == 0)
            {
                ReadDataSize();
            }

            // The request is clipped to the bytes after the header and skip, not to the chunk
            // size.
            long available = BaseStream.Length - headerSize - (long)skipBytes;
            if (readBytes > available)
            {
                readBytes = (int)Math.Max(0L, available);
            }

            byte[] buffer = new byte[readBytes];
            
            BaseStream.Seek(headerSize + skipBytes, SeekOrigin.Begin);
            BaseStream.Read(buffer, 0, readBytes);

            // ReadFormat sets reversedData, so it must run before the swap check below.
            if (_Format == IntPtr.Zero)
            {
                ReadFormat();
            }

            WaveFormat wfx = AudioCompressionManager.GetWaveFormat(_Format);

            if(reversedData && wfx.wBitsPerSample == 16)
            {
                CafUtil.ReverseData16(buffer);			
            }

            return buffer;
        }
    }
}
