/*
 * Reads and writes the big-endian structures of CAF and AIFF files through a little-endian
 * BinaryReader or BinaryWriter. Numbers are byte-swapped with the ReverseBytes overloads on the
 * way in and out. Four-character codes stay as raw bytes packed into a uint by FourccBytes, so
 * they compare directly with what ReadUInt32 returns for the same stream bytes. A chunk is read by
 * checking its code with ReadChunk32, ReadChunk64 or SeekChunk and then reading its size, and it
 * is written with WriteChunk32 or WriteChunk64. Further helpers convert integers to and from the
 * 10-byte extended float form and handle the FVER chunk.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

#endregion

namespace Dalretro.Audio
{
    internal static class CafUtil
    {
        #region Caf

        /// <summary>
        /// Eight-byte CAF file header, laid out sequentially for marshaling: a four-character type,
        /// a 16-bit version and 16-bit flags.
        /// </summary>
        public struct CAFFileHeader
        {
            public static int SizeOfCAFFileHeader = Marshal.SizeOf(typeof (CAFFileHeader));
            public uint mFileType;
            public ushort mFileVersion;
            public ushort mFileFlags;

            /// <summary>
            /// Consumes exactly 8 bytes. fromBytes copies them into the struct in native order, and
            /// CreateReversed then swaps the version and flags. mFileType is left unswapped so it
            /// stays comparable with FourccBytes.
            /// </summary>
            public static CAFFileHeader Read(BinaryReader br)
            {
                const int c = 8;
                return fromBytes(br.ReadBytes(c)).CreateReversed();
            }

            /// <summary>
            /// Builds the header a writer emits: type "caff", version 1 and flags 0. The version is
            /// swapped before marshaling, so it is written as the bytes 00 01.
            /// </summary>
            public static byte[] CreateBytes()
            {
                var header = new CAFFileHeader();
                header.mFileType = ToUInt32(Encoding.ASCII.GetBytes("caff"));
                header.mFileVersion = 1;
                return ToArray(header.CreateReversed());
            }

            /// <summary>
            /// Returns a copy with the two 16-bit fields byte-swapped. Applying it twice restores
            /// the original, so the same method serves both reading and writing.
            /// </summary>
            public CAFFileHeader CreateReversed()
            {
                var res = (CAFFileHeader) MemberwiseClone();
                res.mFileVersion = ReverseBytes(mFileVersion);
                res.mFileFlags = ReverseBytes(mFileFlags);
                return res;
            }

            /// <summary>
            /// Copies the first Marshal.SizeOf bytes of arr through unmanaged memory into a new
            /// struct, so arr must hold at least 8 bytes. The finally block frees the buffer even
            /// when the copy throws.
            /// </summary>
            public static CAFFileHeader fromBytes(byte[] arr)
            {
                var str = new CAFFileHeader();

                int size = Marshal.SizeOf(str);
                IntPtr i = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.Copy(arr, 0, i, size);

                    str = (CAFFileHeader) Marshal.PtrToStructure(i, str.GetType());
                }
                finally
                {
                    Marshal.FreeHGlobal(i);
                }

                return str;
            }
        }

        /// <summary>
        /// 32-byte CAF audio description: an 8-byte sample rate followed by six 32-bit fields.
        /// </summary>
        public struct CAFAudioFormat
        {
            public static int SizeOfCAFAudioFormat = Marshal.SizeOf(typeof(CAFAudioFormat));
            public double mSampleRate;
            public uint mFormatID;
            public uint mFormatFlags;
            public uint mBytesPerPacket;
            public uint mFramesPerPacket;
            public uint mChannelsPerFrame;
            public uint mBitsPerChannel;

            /// <summary>
            /// Reads the 32-byte body of a desc chunk and swaps every numeric field except
            /// mFormatID, which stays as raw four-character bytes.
            /// </summary>
            public static CAFAudioFormat Read(BinaryReader br)
            {
                const int c = 32;
                return fromBytes(br.ReadBytes(c)).CreateReversed();
            }

            /// <summary>
            /// True when mFormatID holds the same four ASCII bytes as fourcc, for example cafLpcm.
            /// </summary>
            public bool CheckFormat(string fourcc)
            {
                uint res = FourccBytes(fourcc);
                return (mFormatID == res);
            }

            /// <summary>
            /// Swaps the sample rate through the double overload and the five count and flag
            /// fields. Like the header's CreateReversed, it is its own inverse.
            /// </summary>
            public CAFAudioFormat CreateReversed()
            {
                var val = (CAFAudioFormat) MemberwiseClone();

                val.mSampleRate = ReverseBytes(mSampleRate);
                val.mFormatFlags = ReverseBytes(mFormatFlags);
                val.mBytesPerPacket = ReverseBytes(mBytesPerPacket);
                val.mFramesPerPacket = ReverseBytes(mFramesPerPacket);
                val.mChannelsPerFrame = ReverseBytes(mChannelsPerFrame);
                val.mBitsPerChannel = ReverseBytes(mBitsPerChannel);

                return val;
            }

            /// <summary>
            /// Uses the same marshaling copy as the header's fromBytes, so arr must hold at least
            /// 32 bytes.
            /// </summary>
            public static CAFAudioFormat fromBytes(byte[] arr)
            {
                var str = new CAFAudioFormat();

                int size = Marshal.SizeOf(str);
                IntPtr i = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.Copy(arr, 0, i, size);

                    str = (CAFAudioFormat) Marshal.PtrToStructure(i, str.GetType());
                }
                finally
                {
                    Marshal.FreeHGlobal(i);
                }

                return str;
            }
        }

        /// <summary>
        /// Chunk and format codes passed to the chunk helpers. CafWriter writes the desc and data
        /// chunks and uses lpcm as the format ID.
        /// </summary>
        public const string cafDesc = "desc";
        public const string cafLpcm = "lpcm";
        public const string cafData = "data";

        #endregion

        #region Aiff
        public const string aiffCOMM = "COMM";
        public const string aiffSSND = "SSND";
        public const string aiffFORM = "FORM";
        public const string aiffAIFF = "AIFF";
        public const string aiffAIFC = "AIFC";
        public const string aiffFVER = "FVER";
        /// <summary>
        /// Backing field for AiffFormats; it stays null until the getter first runs.
        /// </summary>
        public static Dictionary<int, string[]> dict = null;

        #region AIFFformat
       
        public const string aiffNONE = "NONE";
        public const string aiffUlaw = "ulaw";
        public const string aiffAlaw = "alaw";
        public const string aiffNONEdesc = "not compressed";
        public const string aiffUlawDesc = "µLaw 2:1";
        public const string aiffAlawDesc = "ALaw 2:1";

        /// <summary>
        /// Builds the map from numeric keys to {code, description} pairs on first access and
        /// returns that same instance afterwards. Key 1 gives the NONE pair, 6 gives alaw and 7
        /// gives ulaw, all taken from the formats table.
        /// </summary>
        public static Dictionary<int, string[]> AiffFormats
        {
            get
            {
                if (dict == null)
                {
                    dict = new Dictionary<int, string[]>();
                    dict.Add(1, formats[0]);
                    dict.Add(6, formats[1]);
                    dict.Add(7, formats[2]);
                }
                return dict;
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Writes only the four ASCII bytes of the code, with no size field.
        /// </summary>
        public static void WriteChunk(BinaryWriter bw, string fourcc)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(fourcc);
            bw.Write(bytes);
        }

        /// <summary>
        /// Writes the code, then the 32-bit size byte-swapped, so BinaryWriter's little-endian
        /// output puts it in big-endian order. A size of 32 becomes 00 00 00 20.
        /// </summary>
        public static void WriteChunk32(BinaryWriter bw, string fourcc, uint size)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(fourcc);
            bw.Write(bytes);
            WriteDataSize(bw, size);
        }

        /// <summary>
        /// Same as WriteChunk32 but with an 8-byte size field; a size of 32 is written as 00 00 00
        /// 00 00 00 00 20.
        /// </summary>
        public static void WriteChunk64(BinaryWriter bw, string fourcc, ulong size)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(fourcc);
            bw.Write(bytes);
            WriteDataSize(bw, size);
        }

        private static void WriteDataSize(BinaryWriter bw, uint size)
        {
            uint value = ReverseBytes(size);
            bw.Write(value);
        }

        private static void WriteDataSize(BinaryWriter bw, ulong size)
        {
            ulong value = ReverseBytes(size);
            bw.Write(value);
        }

        /// <summary>
        /// Reads a 4-byte code and then an 8-byte big-endian size. The code bytes are consumed even
        /// when they do not match, and a mismatch throws a plain Exception.
        /// </summary>
        public static ulong ReadChunk64(BinaryReader br, string fourcc)
        {
            if (!CheckChunk(br, fourcc))
            {
                throw new Exception();
            }
            return ReverseBytes(br.ReadUInt64());
        }

        /// <summary>
        /// Consumes four bytes and compares them with the code, which FourccBytes packs the same
        /// way.
        /// </summary>
        private static bool CheckChunk(BinaryReader br, string fourcc)
        {
            uint a = FourccBytes(fourcc);
            return br.ReadUInt32() == a;
        }

        /// <summary>
        /// 32-bit counterpart of ReadChunk64, with the same throw on a wrong code.
        /// </summary>
        public static uint ReadChunk32(BinaryReader br, string fourcc)
        {
            if (!CheckChunk(br, fourcc))
            {
                throw new Exception();
            }
            return ReverseBytes(br.ReadUInt32());
        }

        /// <summary>
        /// Reinterprets the first four bytes of arr as a uint in native byte order; arr must hold
        /// at least four bytes.
        /// </summary>
        public static uint ToUInt32(byte[] arr)
        {
            uint a = 0;
            int size = Marshal.SizeOf(a);
            IntPtr i = Marshal.AllocHGlobal(size);

            Marshal.Copy(arr, 0, i, size);

            a = (uint) Marshal.PtrToStructure(i, a.GetType());
            Marshal.FreeHGlobal(i);

            return a;
        }

        /// <summary>
        /// Reinterprets the first eight bytes of arr as a double in native order. The double
        /// ReverseBytes overload uses it.
        /// </summary>
        public static double ToDouble(byte[] arr)
        {
            double a = 0;
            int size = Marshal.SizeOf(a);
            IntPtr i = Marshal.AllocHGlobal(size);

            Marshal.Copy(arr, 0, i, size);

            a = (double) Marshal.PtrToStructure(i, a.GetType());
            Marshal.FreeHGlobal(i);

            return a;
        }

        /// <summary>
        /// Returns the marshaled bytes of a struct or boxed value, for example 8 bytes for a double
        /// or 32 for a CAFAudioFormat.
        /// </summary>
        public static byte[] ToArray(object obj)
        {
            int size = Marshal.SizeOf(obj);
            var arr = new byte[size];

            IntPtr i = Marshal.AllocHGlobal(size);

            Marshal.StructureToPtr(obj, i, true);
            Marshal.Copy(i, arr, 0, size);
            Marshal.FreeHGlobal(i);

            return arr;
        }

        /// <summary>
        /// Despite the name, this swaps the two nibbles of a byte, so 0x1A becomes 0xA1.
        /// ReverseData8 relies on this behaviour.
        /// </summary>
        public static byte   ReverseBytes(byte value)
        {
            return (byte) ((((value) & 0x0F) << 4) | (((value) & 0xF0) >>> 4));
        }

        /// <summary>
        /// Swaps the two bytes, so 0x0001 becomes 0x0100.
        /// </summary>
        public static ushort ReverseBytes(ushort value)
        {
            return (ushort) ((((value) & 0xFF) << 8) | (((value) & 0xFF00) >>> 8));
        }

        /// <summary>
        /// Reverses all four bytes, so 0x00000020 becomes 0x20000000.
        /// </summary>
        public static uint   ReverseBytes(uint value)
        {
            return
                (uint)
                    (((value & 0xFF) << 24) | ((value & 0xFF00) << 8) | ((value & 0xFF0000) >> 8) |
                     ((value & 0xFF000000) >> 24));
        }

        /// <summary>
        /// Reverses all eight bytes by masking each one and shifting it to its mirrored position.
        /// </summary>
        public static ulong  ReverseBytes(ulong value)
        {
            return ((value & 0xFF) << 56) | ((value & 0xFF00) << 40) |
                   ((value & 0xFF0000) << 24) | ((value & 0xFF000000) << 8) |
                   ((value & 0xFF00000000) >> 8) | ((value & 0xFF0000000000) >> 24) |
                   ((value & 0xFF000000000000) >> 40) | ((value & 0xFF00000000000000) >> 56);
        }

        /// <summary>
        /// Marshals the double to its 8 bytes, reverses their order and reads them back, so a
        /// big-endian sample rate becomes a usable value.
        /// </summary>
        public static double ReverseBytes(double value)
        {
            byte[] b1 = ToArray(value);
            Array.Reverse(b1);
            return ToDouble(b1);
        }

        /// <summary>
        /// Packs the ASCII bytes of a four-character code into a uint in stream order, matching
        /// what BinaryReader.ReadUInt32 returns for those same bytes.
        /// </summary>
        public static uint   FourccBytes(string fourcc)
        {
            return ToUInt32(Encoding.ASCII.GetBytes(fourcc));
        }

        /// <summary>
        /// Scans forward for the code and leaves the stream just past it, or returns false if the
        /// stream ends first. Each pass steps back two bytes and reads four, a net advance of two,
        /// so only offsets with the same parity as the start are tested. Starting at 12, it reads
        /// 10-13, then 12-15, then 14-17, and so on.
        /// </summary>
        public static bool SeekChunk(BinaryReader br, string header)
        {
            uint a = ToUInt32(Encoding.ASCII.GetBytes(header));
            uint fx = 0;

            do
            {
                try
                {
                    // At positions 0 and 1 there is nothing to step back over, so the first read
                    // starts at the current position.
                    if ((br.BaseStream.Position >= 2))
                    {
                        br.BaseStream.Seek(-2, SeekOrigin.Current);
                    }

                    fx = br.ReadUInt32();
                }
                catch (EndOfStreamException)
                {
                    return false;
                }
            } while (a != fx);

            return true;
        }

        /// <summary>
        /// Swaps each pair of bytes in place, changing the byte order of 16-bit samples. An odd
        /// final byte is left alone, so {1,2,3,4,5} becomes {2,1,4,3,5}.
        /// </summary>
        public static void ReverseData16(byte[] data)
        {
            byte c = 0;

            for (int i = 0; i < (data.Length/2); i++)
            {
                int ff = (i*2);
                int nu = ((i*2) + 1);
                c = data[ff];
                data[ff] = data[nu];
                data[nu] = c;
            }
        }

        /// <summary>
        /// Swaps the nibbles of every byte in place, using the byte overload of ReverseBytes.
        /// </summary>
        public static void ReverseData8(byte[] data)
        {
            for (int i = 0; i < (data.Length); i++)
            {
                byte ff = data[i];
                data[i] = ReverseBytes(ff);
            }
        }

        /// <summary>
        /// Code and description pairs that AiffFormats indexes; they hold the same strings as the
        /// aiffNONE, aiffAlaw and aiffUlaw constants.
        /// </summary>
        private static string[][] formats = new[]
                                                {
                                                    new string[2] {"NONE", "not compressed"},
                                                    new string[2] {"alaw", "ALaw 2:1"},
                                                    new string[2] {"ulaw", "µLaw 2:1"}
                                                };

        /// <summary>
        /// Encodes an integer, such as a sample rate, as a 10-byte big-endian 80-bit extended
        /// float. Bytes 0-1 hold the biased exponent, and the mantissa, with an explicit leading
        /// bit, starts at byte 2. Both 0 and 1 produce the bytes for 1.0.
        /// </summary>
        internal static byte[] UIntToExtended(uint num)
        {
            var arr = new byte[10];
            uint pow = (1 << 30);

            if (num <= 1)
            {
                arr[0] = 0x3F;
                arr[1] = 0xFF;
                arr[2] = 0x80;

            }
            else
            {
                arr[0] = 0x40;

                if (num >= pow)
                {
                    arr[1] = 0x1D;
                }
                else
                {
                    // Counts how far the highest set bit lies below bit 30. For 44100 (0xAC44) the
                    // top bit is 15, so exponent is 15. Shifting by 16 moves that bit to bit 31,
                    // giving mantissa bytes AC 44 00 00, and byte 1 is 0x1D - 15 = 0x0E. The
                    // result is 40 0E AC 44 00 00 00 00 00 00.
                    int exponent = 0;

                    for (; exponent <= 32; exponent += 1)
                    {
                        if ((num & pow) == pow)
                        {
                            break;
                        }
                        pow >>= 1;
                    }
                    num <<= (exponent + 1);
                    arr[1] = (byte) (0x1D - exponent);
                    arr[2] = (byte) ((num >> 24) & 0xFF);
                    arr[3] = (byte) ((num >> 16) & 0xFF);
                    arr[4] = (byte) ((num >> 8) & 0xFF);
                    arr[5] = (byte) ((num & 0xFF));
                }
            }
            return arr;
        }

        /// <summary>
        /// Decodes the form that UIntToExtended writes back into an int. Negative values give 0,
        /// and exponents below 0x4000 give 1. Exponents too large for the shift below are clamped
        /// to fixed constants.
        /// </summary>
        public static int ExtendedToInt(byte[] bytes)
        {
            if ((bytes[0] & 0x80) == 0x80)
            {
                return 0;
            }

            if (bytes[0] <= 0x3F)
            {
                return 1;
            }

            if (bytes[0] > 0x40)
            {
                return 0x04000000;
            }

            if ((bytes[0] == 0x40) && (bytes[1] > 0x1C))
            {
                return (800000000);
            }

            // Takes the top 31 mantissa bits as a positive int and shifts them right by 29 minus
            // the low exponent byte. For 40 0E AC 44, the value 0x56220000 is shifted right by 15,
            // giving 0xAC44, which is 44100.
            int val1 = ((bytes[2] << (8 + 8 + 7)) | (bytes[3] << (8 + 7)) | (bytes[4] << (7)) | (bytes[5] >> (1)));
            val1 >>= (29 - (bytes[1]));

            return val1;
        }

        /// <summary>
        /// Reads a 16-bit big-endian value. C# evaluates operands left to right, so the first byte
        /// read becomes the high byte.
        /// </summary>
        private static ushort ReadBigU16(BinaryReader br)
        {
            return (ushort) ((br.ReadByte() << 8) + br.ReadByte());
        }

        /// <summary>
        /// Consumes the FVER code, a size of 4 and the fixed timestamp value that WriteFverChunk
        /// writes, checking each in turn. Any mismatch returns false, with the bytes read so far
        /// already consumed.
        /// </summary>
        public static bool ReadFverChunk(BinaryReader br)
        {
            if (!CheckChunk(br, aiffFVER))
            {
                return false;
            }
            uint count = ReadBigU32(br);
            if (4 != count)
            {
                return false;
            }
            uint res = ReadBigU32(br);
            if (0xA2805140 != res)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Big-endian 32-bit read, with the first byte as the highest; the cast keeps the bit
        /// pattern even when the int sum is negative.
        /// </summary>
        private static uint ReadBigU32(BinaryReader br)
        {
            return (UInt32) ((br.ReadByte() << 24) + (br.ReadByte() << 16) + (br.ReadByte() << 8) + br.ReadByte());
        }

        /// <summary>
        /// Writes the 12-byte FVER chunk that ReadFverChunk accepts: the raw code, then the size
        /// and timestamp byte-swapped into big-endian order.
        /// </summary>
        internal static void WriteFverChunk(BinaryWriter bw)
        {
            bw.Write(FourccBytes(aiffFVER));
            const uint size = 4;
            bw.Write(ReverseBytes(size));
            const uint timestamp = 0xA2805140;
            bw.Write(ReverseBytes(timestamp));
        }
    }
}
