/*
 * Reads Sun/NeXT AU audio. The constructor parses the header once, mapping its encoding, rate and
 * channels to a compression-manager format and caching both the handle and its WaveFormat. Reads
 * then turn seconds into bytes at the cached average byte rate, clip them to the stream end past
 * the header offset, and swap byte pairs for 16-bit PCM. A stream without the AU magic is treated
 * as headerless 8 kHz mono µ-law.
 */
using System;
using System.IO;
using System.Windows;

namespace Dalretro.Audio
{
    public class AuReader : AudioReader
    {
        private IntPtr format;

        /// <summary>
        /// Offset of the audio data from the stream start, taken from the header. It stays zero
        /// without the magic, so the whole stream counts as data.
        /// </summary>
        private int headerSize;

        private WaveFormat wfx;

        /// <summary>
        /// Encoding code from the header; the value 3 marks 16-bit PCM, whose bytes ReadDataInBytes
        /// swaps.
        /// </summary>
        private int dataEncoding = 0;

        /// <summary>
        /// Parses the header from the stream's current position, so the stream must be at the start
        /// of the file.
        /// </summary>
        public AuReader(Stream input)
            : base(input)
        {
          format = GetFormat();
          wfx = AudioCompressionManager.GetWaveFormat(format);
        }

        /// <summary>
        /// Reverses the byte order of a 32-bit value, because AU header fields are big-endian and
        /// ReadUInt32 reads little-endian.
        /// </summary>
        private static uint ReverseBytes(uint value)
        {
            return (value & 0x000000FFu) << 24 | (value & 0x0000FF00u) << 8 |
                   (value & 0x00FF0000u) >> 8 | (value & 0xFF000000u) >> 24;
        }

        public override IntPtr ReadFormat()
        {
            return format;
        }

        /// <summary>
        /// Reads the header fields in order: magic, data offset, data size, encoding, rate and
        /// channels. Only encodings 1, 2, 3 and 27 set a tag and bit depth.
        /// </summary>
        private IntPtr GetFormat()
        {
            WaveFormat waveFormat = new WaveFormat();

            uint diskId = ReverseBytes(ReadUInt32());

            if (diskId == 0x2E736E64) //".snd"
            {
                headerSize = (int)ReverseBytes(ReadUInt32());

                UInt32 data_size = ReverseBytes(ReadUInt32());

                dataEncoding = (int)ReverseBytes(ReadUInt32());

                switch (dataEncoding)
                {
                    case 1:	//8-bit ISDN u-law
                        waveFormat.wFormatTag = WaveFormat.WAVE_FORMAT_MULAW;
                        waveFormat.wBitsPerSample = 8;
                        break;
		    
                    case 2:	//8-bit linear PCM 
                        waveFormat.wFormatTag = WaveFormat.WAVE_FORMAT_PCM;
                        waveFormat.wBitsPerSample = 8;
                        break;
		    
                    case 3:	//16-bit linear PCM
                        waveFormat.wFormatTag = WaveFormat.WAVE_FORMAT_PCM;
                        waveFormat.wBitsPerSample = 16;
                        break;
		    
                    case 27:	//8-bit ISDN A-law
                        waveFormat.wFormatTag = WaveFormat.WAVE_FORMAT_ALAW;
                        waveFormat.wBitsPerSample = 8;
                        break;
		    
                    default:
                        break;
                }

                UInt32 samplingRate = ReverseBytes(ReadUInt32());
                waveFormat.nSamplesPerSec = (int)samplingRate;

                UInt32 channelCount = ReverseBytes(ReadUInt32());
                waveFormat.nChannels = (short)channelCount;
            }
            else
            {
                // Without the magic, no header bytes are consumed and fixed µ-law defaults
                // describe the data.
                waveFormat.nChannels = 1;
                waveFormat.wBitsPerSample = 8;
                waveFormat.nSamplesPerSec = 8000;
                waveFormat.wFormatTag = WaveFormat.WAVE_FORMAT_MULAW;
            }

            // The first format the compression manager lists for these fields becomes the handle.
            FormatDetails[] list = AudioCompressionManager.GetFormatList(waveFormat);
            return list[0].FormatHandle;
        }

        /// <summary>
        /// Swaps each byte pair in place; an odd final byte stays put. For example, 12 34 56
        /// becomes 34 12 56.
        /// </summary>
        private static void Reverse16(byte[] buffer)
        {
            byte temp = 0;

            for (int i = 0; i < buffer.Length; i++)
            {
                if (i % 2 == 1)
                {
                    temp = buffer[i];

                    buffer[i] = buffer[i - 1];
                    buffer[i - 1] = temp;
                }
            }
        }

        /// <summary>
        /// Counts every byte from the data offset to the stream end.
        /// </summary>
        public override int GetLengthInBytes()
        {
            return (int)(BaseStream.Length - headerSize);
        }

        public override int GetDurationInMS()
        {
            int duration = GetLengthInBytes();

            // The long cast keeps the product in range; for example, 16000 bytes of 8 kHz mono
            // µ-law, at 8000 bytes per second, gives 2000 ms.
            return (int)((long)duration * 1000 / wfx.nAvgBytesPerSec);
        }

        public override byte[] ReadData()
        {
            return ReadDataInBytes(0);
        }

        public override byte[] ReadData(int skipSeconds)
        {
            int skipBytes = skipSeconds * wfx.nAvgBytesPerSec;

            return ReadDataInBytes(skipBytes);
        }

        public override byte[] ReadData(int skipSeconds, int readSeconds)
        {
            int skipBytes = skipSeconds * wfx.nAvgBytesPerSec;
            int readBytes = readSeconds * wfx.nAvgBytesPerSec;

            return ReadDataInBytes(skipBytes, readBytes);
        }

        public override byte[] ReadDataInBytes(int skipBytes)
        {
            // A skip past the end makes len negative, and then available is equally negative, so
            // the clamp below returns an empty buffer.
            int len = GetLengthInBytes() - skipBytes;

            return ReadDataInBytes(skipBytes, len);
        }

        public override byte[] ReadDataInBytes(int skipBytes, int readBytes)
        {
            long available = BaseStream.Length - headerSize - (long)skipBytes;
            // Clips the request to the bytes left after the skip, never below zero.
            if (readBytes >= available)
            {
                readBytes = (int)Math.Max(0L, available);
            }

            byte[] buffer = new byte[readBytes];

            BaseStream.Seek(headerSize + skipBytes, SeekOrigin.Begin);
            BaseStream.Read(buffer, 0, readBytes);

            if(dataEncoding == 3)
            {
                Reverse16(buffer);
            }

            return buffer;
        }
    }
}
