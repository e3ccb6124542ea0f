using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalretro.Audio
{
    /// <summary>
    /// Formats of the Audio Compression Manager: reads format blocks and asks the ACM drivers about
    /// format tags.
    /// </summary>
    public class AudioCompressionManager : IDisposable
    {
        /// <summary>The MCI commands of the player's device (opened under the alias "song").</summary>
        public const string PlaySong = "play song";
        public const string PauseSong = "pause song";
        public const string ResumeSong = "resume song";
        public const string StopSong = "stop song";
        public const string CloseSong = "close song";
        public const string CloseAll = "close all";

        /// <summary>The MCI commands of the recorder's waveaudio device (opened under the alias "mywav").</summary>
        public const string RecordMyWav = "record mywav";
        public const string StopMyWav = "stop mywav";
        public const string CloseMyWav = "close mywav";
        public const string StatusMyWav = "status mywav mode";

        public enum FormatTags
        {
            WAVE_FORMAT_MPEGLAYER3 = 0x0055,
        }

        /// <summary>
        /// Reads the WAVEFORMATEX header of the format block at format.
        /// </summary>
        public static WaveFormat GetWaveFormat(IntPtr format)
        {
            return (WaveFormat)Marshal.PtrToStructure(format, typeof(WaveFormat));
        }

        /// <summary>
        /// Bytes that the given seconds of audio take in this format.
        /// </summary>
        public static int Seconds2Bytes(WaveFormat format, int seconds)
        {
            return format.nAvgBytesPerSec * seconds;
        }

        /// <summary>
        /// Details of a format tag as the driver reports them.
        /// </summary>
        public static FormatTagDetails GetFormatTagDetails(int formatTag, IntPtr driver)
        {
            WinApi.AcmFormatTagDetails aftd = new WinApi.AcmFormatTagDetails();
            aftd.cbStruct = Helper.SizeOfAcmFormatTagDetails;
            aftd.dwFormatTag = formatTag;
            Helper.CheckError(WinApi.acmFormatTagDetails(driver, ref aftd, WinApi.ACM_FORMATTAGDETAILSF_FORMATTAG), Helper.transformError);
            FormatTagDetails details = new FormatTagDetails();
            details.FormatTagIndex = aftd.dwFormatTagIndex;
            details.FormatTag = aftd.dwFormatTag;
            details.FormatSize = aftd.cbFormatSize;
            details.Support = aftd.fdwSupport;
            details.StandardFormats = aftd.cStandardFormats;
            details.FormatTagName = aftd.szFormatTag;
            details.Driver = (int)driver;
            return details;
        }


        /// <summary>The whole format block (WAVEFORMATEX and its extra bytes) at format.</summary>
        public static byte[] FormatBytes(IntPtr format)
        {
            WaveFormat wf = GetWaveFormat(format);
            byte[] bytes = new byte[18 + Math.Max((short)0, wf.cbSize)];
            Marshal.Copy(format, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>Bytes that the given milliseconds of audio take in the format, whole blocks only.</summary>
        public static int Milliseconds2Bytes(IntPtr format, int milliseconds)
        {
            WaveFormat wf = GetWaveFormat(format);
            long bytes = (long)wf.nAvgBytesPerSec * milliseconds / 1000;
            int align = Math.Max((short)1, wf.nBlockAlign);
            return (int)(bytes / align * align);
        }

        /// <summary>A new PCM format block (freed by the caller with Marshal.FreeHGlobal).</summary>
        public static IntPtr GetPcmFormat(short channels, short bitsPerSample, int samplesPerSec)
        {
            var wf = new WaveFormat
            {
                wFormatTag = 1,
                nChannels = channels,
                nSamplesPerSec = samplesPerSec,
                wBitsPerSample = bitsPerSample,
                nBlockAlign = (short)(channels * bitsPerSample / 8),
            };
            wf.nAvgBytesPerSec = samplesPerSec * wf.nBlockAlign;
            IntPtr format = Marshal.AllocHGlobal(18);
            Marshal.StructureToPtr(wf, format, false);
            return format;
        }

        /// <summary>
        /// A new MPEG Layer-3 format block (MPEGLAYER3WAVEFORMAT) for the channels, the bit rate
        /// (kbit/s) and the sampling rate.
        /// </summary>
        public static IntPtr GetMp3Format(int channels, int bitRate, int samplingRate)
        {
            const int size = 30;
            byte[] block = new byte[size];
            BitConverter.GetBytes((short)FormatTags.WAVE_FORMAT_MPEGLAYER3).CopyTo(block, 0);
            BitConverter.GetBytes((short)channels).CopyTo(block, 2);
            BitConverter.GetBytes(samplingRate).CopyTo(block, 4);
            BitConverter.GetBytes(bitRate * 1000 / 8).CopyTo(block, 8);
            BitConverter.GetBytes((short)1).CopyTo(block, 12);
            BitConverter.GetBytes((short)0).CopyTo(block, 14);
            BitConverter.GetBytes((short)12).CopyTo(block, 16);
            BitConverter.GetBytes((short)1).CopyTo(block, 18);          // wID: MPEGLAYER3_ID_MPEG
            BitConverter.GetBytes(2).CopyTo(block, 20);                 // fdwFlags: padding off
            BitConverter.GetBytes((short)(144 * bitRate * 1000 / samplingRate)).CopyTo(block, 24);
            BitConverter.GetBytes((short)1).CopyTo(block, 26);          // nFramesPerBlock
            BitConverter.GetBytes((short)1393).CopyTo(block, 28);       // nCodecDelay
            IntPtr format = Marshal.AllocHGlobal(size);
            Marshal.Copy(block, 0, format, size);
            return format;
        }

        /// <summary>
        /// The format that the ACM drivers suggest for converting format to the format tag (a new
        /// block, freed by the caller).
        /// </summary>
        public static IntPtr GetCompatibleFormat(IntPtr format, int formatTag)
        {
            int size = ACM_METRIC_MAX_SIZE_FORMAT_BYTES();
            IntPtr suggested = Marshal.AllocHGlobal(size);
            var wf = new WaveFormat { wFormatTag = (short)formatTag };
            Marshal.StructureToPtr(wf, suggested, false);
            int err = WinApi.acmFormatSuggest(IntPtr.Zero, format, suggested, size, WinApi.ACM_FORMATSUGGESTF_WFORMATTAG);
            if (err != 0)
            {
                Marshal.FreeHGlobal(suggested);
                Helper.CheckError(err, Helper.acmFormatSuggestError);
            }
            return suggested;
        }

        private static int ACM_METRIC_MAX_SIZE_FORMAT_BYTES()
        {
            int size = 0;
            WinApi.acmMetrics(IntPtr.Zero, WinApi.ACM_METRIC_MAX_SIZE_FORMAT, ref size);
            return Math.Max(size, 256);
        }

        /// <summary>
        /// The formats the ACM drivers offer that match the given one in its set fields (format
        /// tag, and channels, rate and bits where they are not 0).
        /// </summary>
        public static FormatDetails[] GetFormatList(WaveFormat filter)
        {
            int size = ACM_METRIC_MAX_SIZE_FORMAT_BYTES();
            IntPtr format = Marshal.AllocHGlobal(size);
            var list = new List<FormatDetails>();
            GCHandle handle = GCHandle.Alloc(list);
            try
            {
                Marshal.StructureToPtr(filter, format, false);
                var details = new WinApi.AcmFormatDetails
                {
                    cbStruct = Helper.SizeOfAcmFormatDetails,
                    dwFormatTag = filter.wFormatTag,
                    pwfx = format,
                    cbwfx = size,
                };
                int flags = WinApi.ACM_FORMATENUMF_WFORMATTAG
                    | (filter.nChannels != 0 ? WinApi.ACM_FORMATENUMF_NCHANNELS : 0)
                    | (filter.nSamplesPerSec != 0 ? WinApi.ACM_FORMATENUMF_NSAMPLESPERSEC : 0)
                    | (filter.wBitsPerSample != 0 ? WinApi.ACM_FORMATENUMF_WBITSPERSAMPLE : 0);
                Helper.CheckError(WinApi.acmFormatEnum(IntPtr.Zero, ref details, FormatEnumCallback, handle, flags), Helper.transformError);
            }
            finally
            {
                handle.Free();
                Marshal.FreeHGlobal(format);
            }
            return list.ToArray();
        }

        private static readonly WinApi._acmFormatEnumCallback FormatEnumCallback = (IntPtr driver, ref WinApi.AcmFormatDetails details, GCHandle instance, int support) =>
        {
            var list = (List<FormatDetails>)instance.Target;
            IntPtr copy = Marshal.AllocHGlobal(details.cbwfx);
            byte[] block = new byte[details.cbwfx];
            Marshal.Copy(details.pwfx, block, 0, block.Length);
            Marshal.Copy(block, 0, copy, block.Length);
            list.Add(new FormatDetails
            {
                FormatIndex = details.dwFormatIndex,
                FormatTag = details.dwFormatTag,
                Support = details.fdwSupport,
                FormatHandle = copy,
                FormatName = details.szFormat,
                Driver = driver,
            });
            return true;
        };

        /// <summary>
        /// Converts the whole of data from one format to the other through an ACM stream
        /// (AcmConverter); realTime asks for a driver that converts in real time.
        /// </summary>
        public static byte[] Convert(IntPtr fromFormat, IntPtr toFormat, byte[] data, bool realTime)
        {
            var converter = new AcmConverter(fromFormat, toFormat, realTime);
            try
            {
                return converter.Convert(data);
            }
            finally
            {
                converter.Close();
            }
        }

        /// <summary>
        /// Runs SoX (the executable at sox) on its input and output arguments; with toWriter the
        /// converted sound, which SoX writes to its standard output, goes to writer.
        /// </summary>
        public static void Conv(string sox, string input, string output, bool toWriter, BinaryWriter writer)
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo(sox, input + " " + output)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = toWriter,
            };
            using var process = System.Diagnostics.Process.Start(startInfo);
            if (toWriter)
            {
                writer.Flush();
                process.StandardOutput.BaseStream.CopyTo(writer.BaseStream);
            }
            process.WaitForExit();
        }

        /// <summary>Mixes buffers of PCM samples (8-bit unsigned or 16-bit signed) into one, clipped.</summary>
        public static byte[] Mix(bool eightBit, byte[][] data)
        {
            int length = 0;
            foreach (byte[] buffer in data)
            {
                length = Math.Max(length, buffer.Length);
            }
            byte[] mixed = new byte[length];
            if (eightBit)
            {
                for (int i = 0; i < length; i++)
                {
                    int sum = 0;
                    foreach (byte[] buffer in data)
                    {
                        sum += i < buffer.Length ? buffer[i] - 128 : 0;
                    }
                    mixed[i] = (byte)(Math.Max(-128, Math.Min(127, sum)) + 128);
                }
                return mixed;
            }
            for (int i = 0; i + 1 < length; i += 2)
            {
                int sum = 0;
                foreach (byte[] buffer in data)
                {
                    sum += i + 1 < buffer.Length ? BitConverter.ToInt16(buffer, i) : 0;
                }
                short value = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, sum));
                mixed[i] = (byte)value;
                mixed[i + 1] = (byte)(value >> 8);
            }
            return mixed;
        }

        /// <summary>The ID3v1 tag in the last 128 bytes of an MP3 stream, or null when it has none.</summary>
        public static ID3v1 ReadID3v1(Mp3Reader reader)
        {
            Stream stream = reader.BaseStream;
            if (stream.Length < 128)
            {
                return null;
            }
            byte[] tag = new byte[128];
            long position = stream.Position;
            stream.Seek(-128, SeekOrigin.End);
            stream.ReadExactly(tag, 0, 128);
            stream.Position = position;
            if (tag[0] != 'T' || tag[1] != 'A' || tag[2] != 'G')
            {
                return null;
            }
            string Text(int offset, int count) => Encoding.ASCII.GetString(tag, offset, count).TrimEnd('\0', ' ');
            return new ID3v1
            {
                Title = Text(3, 30),
                Artist = Text(33, 30),
                Album = Text(63, 30),
                Year = Text(93, 4),
                Comment = Text(97, 30),
                Genre = (Genre)tag[127],
            };
        }

        /// <summary>The manager holds no driver or stream of its own: there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
