/*
 * Reads AIFF and AIFC audio from the base stream and hands out sample bytes in a WAVE-compatible
 * layout. ReadFormat parses the FORM header and COMM fields into a format handle and caches it.
 * ReadDataSize finds the SSND chunk, clamps its size and sets headerSize. The ReadData overloads
 * turn seconds into bytes, run the SSND search if it has not run yet, and read from that offset.
 * 16-bit PCM is byte-swapped on the way out.
 */
using System;
using System.IO;
using System.Windows;

namespace Dalretro.Audio
{
    public class AiffReader : AudioReader
    {
        /// <summary>
        /// Format handle cached by ReadFormat. It stays zero until a supported format is parsed, so
        /// an unsupported file is parsed again on each call.
        /// </summary>
        private IntPtr _Format = IntPtr.Zero;
        /// <summary>
        /// Stream offset of the first sample byte. Zero means the SSND chunk has not been located
        /// yet, which ReadDataInBytes checks for.
        /// </summary>
        private int headerSize = 0;

        public AiffReader(Stream input) 
            : base(input)
        {
        }

        /// <summary>
        /// Scans from the start for SSND and returns its sample byte count, or -1 when the chunk is
        /// absent. Each call rescans and moves the stream position.
        /// </summary>
        private int ReadDataSize()
        {
            BaseStream.Seek(0, SeekOrigin.Begin);

            if (CafUtil.SeekChunk(this, "SSND"))
            {
                uint size = ReadUInt32();

                headerSize = (int) BaseStream.Position + 8;//Add bytes before sampledata to begin => (16 bytes)

                long available = Math.Max(0L, BaseStream.Length - headerSize);
                // SSND's size counts the 8 bytes of offset and block-size fields before the
                // samples, so 8 is subtracted. The result is then clamped to what the stream
                // holds: a size field of 1008 gives 1000 bytes if that many remain.
                long dataSize = Math.Min(Math.Max(0L, (long)CafUtil.ReverseBytes(size) - 8), available);

                return (int)Math.Min(dataSize, (long)int.MaxValue);
            }

            return -1; // Cannot find data chunk
        }

        /// <summary>
        /// Returns the cached handle if there is one; otherwise it parses from offset 0.
        /// </summary>
        public override IntPtr ReadFormat()
        {
            if (_Format != IntPtr.Zero)
            {
                return _Format;
            }

            BaseStream.Position = 0;

            CafUtil.ReadChunk32(this, "FORM");

            // The form type after the FORM header picks the layout. AIFF has COMM fields directly,
            // while AIFC needs an FVER chunk first and adds a compression tag.
            uint AIFFCID_AIFF = CafUtil.FourccBytes("AIFF");
            uint AIFFCID_AIFC = CafUtil.FourccBytes("AIFC");

            uint Version = ReadUInt32();

            if (Version == AIFFCID_AIFF)
            {
                // In plain AIFF the next chunk's ID and length are read without being checked, so
                // COMM must follow the form type directly.
                uint chunkID = ReadUInt32();
                uint chunkLen = CafUtil.ReverseBytes(ReadUInt32());

                // AIFF integers are big-endian, so each field is byte-swapped, and the sample rate
                // is an 80-bit extended float that ExtendedToInt converts.
                ushort numChannels = CafUtil.ReverseBytes(ReadUInt16());
                uint numSampleFrames = CafUtil.ReverseBytes(ReadUInt32());
                ushort sampleSize = CafUtil.ReverseBytes(ReadUInt16());
                int sampleRate = CafUtil.ExtendedToInt(ReadBytes(10));
                _Format = AudioCompressionManager.GetPcmFormat((short)numChannels, (short)sampleSize, sampleRate);
                return _Format;
            }
            else if (Version == AIFFCID_AIFC)
            {
                if (!CafUtil.ReadFverChunk(this))
                {
                    throw new Exception();
                }

                CafUtil.ReadChunk32(this, "COMM");
                ushort numChannels = ReadUInt16();
                uint numSampleFrames = ReadUInt32();
                ushort sampleSize = ReadUInt16();

                numChannels = CafUtil.ReverseBytes(numChannels);
                ushort numBits = CafUtil.ReverseBytes(sampleSize);
                uint frames = CafUtil.ReverseBytes(numSampleFrames);
                int sampleRate = CafUtil.ExtendedToInt(ReadBytes(10));

                // AIFC adds a compression type after the sample rate. Its raw value is compared
                // against FourccBytes results, the same way the form type was.
                uint extTag = ReadUInt32();

                uint NONE = CafUtil.FourccBytes("NONE");
                uint ULAW = CafUtil.FourccBytes("ulaw");
                uint ALAW = CafUtil.FourccBytes("alaw");

                if (extTag == NONE)
                {
                    _Format = AudioCompressionManager.GetPcmFormat((short)numChannels, (short)numBits, sampleRate);
                    return _Format;
                }
                else if (extTag == ULAW)
                {
                    // Compressed types take the first entry the compression manager lists for the
                    // tag, channel count and rate.
                    FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                    {
                        wFormatTag = WaveFormat.WAVE_FORMAT_MULAW,
                        nChannels = (short) numChannels,
                        nSamplesPerSec = sampleRate
                    });

                    _Format = formats[0].FormatHandle;
                    return _Format;
                }
                else if (extTag == ALAW)
                {
                    FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                    {
                        wFormatTag = WaveFormat.WAVE_FORMAT_ALAW,
                        nChannels = (short)numChannels,
                        nSamplesPerSec = sampleRate
                    });

                    _Format = formats[0].FormatHandle;
                    return _Format;
                }
                else if (extTag == CafUtil.FourccBytes("GSM "))
                {
                    FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                    {
                        wFormatTag = WaveFormat.WAVE_FORMAT_GSM610,
                        nChannels = (short)numChannels,
                        nSamplesPerSec = sampleRate
                    });

                    _Format = formats[0].FormatHandle;
                    return _Format;
                }
                else if (extTag == CafUtil.FourccBytes("ima4"))
                {
                    FormatDetails[] formats = AudioCompressionManager.GetFormatList(new WaveFormat()
                    {
                        wFormatTag = 0x11, //IMA ADPCM
                        nChannels = (short)numChannels,
                        nSamplesPerSec = sampleRate
                    });

                    _Format = formats[0].FormatHandle;
                    return _Format;
                }

                // An unknown compression tag returns zero without caching, and so does an unknown
                // form type below.
                return IntPtr.Zero;
            }

            return IntPtr.Zero;
        }

        public override byte[] ReadData()
        {
            return ReadData(0);
        }

        /// <summary>
        /// Divides data bytes by the average byte rate, with a long cast so size*1000 cannot
        /// overflow int. For example, 88200 bytes of 16-bit mono 44100 Hz PCM gives 1000 ms. A
        /// missing SSND chunk gives -1, which truncates to 0 at any rate above 1000 bytes per
        /// second.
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

        public override byte[] ReadData(int skipSeconds)
        {
            WaveFormat format = AudioCompressionManager.GetWaveFormat(ReadFormat());

            // Whole seconds become bytes at the average byte rate; for example, 2 s at 88200 bytes
            // per second skips 176400 bytes.
            int skipBytes = skipSeconds * format.nAvgBytesPerSec;

            return ReadDataInBytes(skipBytes);
        }

        public override byte[] ReadDataInBytes(int skipBytes)
        {
            // Reads from the skip point to the end of the data. The length floors at zero when the
            // skip passes the end or ReadDataSize returns -1.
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
            // headerSize is only known after the SSND search, so the search runs here on first
            // use.
            if (headerSize == 0)
            {
                ReadDataSize();
            }

            // The request is clipped to what remains in the stream after the header and skip, not
            // to the SSND size.
            long available = BaseStream.Length - headerSize - (long)skipBytes;
            if (readBytes > available)
            {
                readBytes = (int)Math.Max(0L, available);
            }

            byte[] buffer = new byte[readBytes];

            BaseStream.Seek(headerSize + skipBytes, SeekOrigin.Begin);
            Read(buffer, 0, readBytes);

            //reverse if pcm
            if (_Format == IntPtr.Zero)
            {
                ReadFormat();
            }

            WaveFormat wfx = AudioCompressionManager.GetWaveFormat(_Format);

            // AIFF samples are big-endian and WAVE PCM is little-endian, so 16-bit PCM gets each
            // byte pair swapped. 8-bit and compressed data pass through unchanged.
            if (wfx.wFormatTag == WaveFormat.WAVE_FORMAT_PCM && wfx.wBitsPerSample == 16)
            {
                CafUtil.ReverseData16(buffer);
            }

            return buffer;
        }
    }
}
