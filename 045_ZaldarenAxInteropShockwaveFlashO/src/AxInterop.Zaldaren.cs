/*
 * Probes a media file for its frame size, codec, duration, frame rate and keyframe positions, and
 * supplies bit-level helpers and a font-list builder for SWF generation. Assigning
 * FlvInfo.Filename clears the parsed fields and runs the parsers: a name ending in .mp4 is tried
 * as MP4 atoms first and then as FLV tags, and any other name the reverse. An empty Size after the
 * first parse is what sends the file to the second parser. The FLV reader walks the fs field one
 * byte at a time and shares bytecount, curbyte and metaTagDest across its helpers, while the MP4
 * reader uses its own local stream. BitOps holds only static methods, and
 * FontDefinition.CreateFontGenerator builds a fresh generator on each call.
 */
using System;
using System.Collections;
using System.IO;
using System.Security;
using System.Drawing;
using System.Collections.Generic;
using System.Buffers.Binary;
using System.Linq;
using System.Runtime.CompilerServices;
using Zaldaren.Timeline;
using Zaldaren.Media;
using Zaldaren.Text;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Stream = System.IO.Stream;
using Zaldaren.Enums;
using Zaldaren.Document;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using SD = System.Drawing;
using SI = System.Drawing.Printing;
using SC = System.ComponentModel;
using SWF = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using System.IO.Compression;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource;
using Zaldaren.Utility;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    /// <summary>
    /// The constructor parses by setting Filename, and results are then read from the properties.
    /// Result stays at its default unless a parse throws, or unless it was the fallback parser that
    /// found the size.
    /// </summary>
    public sealed class FlvInfo : DisposableBase
    {
        public FlvInfo(string fileName)
        {
            Filename = fileName;
        }

        /// <summary>
        /// Index of the last byte read by ReadByte; -1 means nothing has been read yet, so the
        /// first byte read is index 0. Header offsets, tag ends and metaTagDest are all measured on
        /// this count.
        /// </summary>
        private int bytecount = -1;
        private string filename = string.Empty;
        public float FrameRate { get { return framerate; } }

        public string Filename
        {
            get { return filename; }

            set
            {
                // Assigning the same name again does nothing, so the file is not read twice.
                if (filename != value)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        filename = value;
                        // Fields are cleared once here and not between the two parser attempts, so
                        // the second parser starts from whatever the first one set in codec,
                        // duration, frame rate and keyframes.
                        bytecount = -1; bodyStart = 0; size = SD.Size.Empty; duration = 0; framerate = 0; codec = 0;
                        durationdefinedinmeta = false; currenttrackisvideo = false; mediatimescale = 0; videotagcount = 0;
                        m_width = 0; m_height = 0; result = default; keyframes.Clear();
                        if (filename.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase))
                        {
                            ReadMp4();
                            // An MP4 parse that met no track header with a non-zero width and
                            // height leaves Size empty, which is the cue to try FLV. Result
                            // becomes FormatIsFlv only when this fallback yields a size.
                            if (Size.IsEmpty)
                            {
                                Read();
                                if (!Size.IsEmpty)
                                {
                                    result = FlvInfoResult.FormatIsFlv;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // If neither parser finds a size, Result keeps its default or the
                            // Failure or locked-file value set by a parse that threw.
                            Read();
                            if (Size.IsEmpty)
                            {
                                ReadMp4();
                                if (!Size.IsEmpty)
                                {
                                    result = FlvInfoResult.FormatIsMp4;
                                }
                            }
                        }
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        double curDouble = 0;
        /// <summary>
        /// Low byte of the FLV header-size field, read at byte index 8; the header loop in Read
        /// stops once bytecount reaches bodyStart - 1.
        /// </summary>
        int bodyStart = 0;
        /// <summary>
        /// Holds the last byte read, or -1 at end of file; the multi-byte readers also leave their
        /// assembled integer here, so callers take it from curbyte right after the call.
        /// </summary>
        int curbyte = 0;
        /// <summary>
        /// Body length of the current FLV tag from its 24-bit size field; the metadata and video
        /// readers use it to bound their reads.
        /// </summary>
        int dataSize = 0;
        /// <summary>
        /// Stream for the FLV reader only; Read opens and closes it.
        /// </summary>
        FileStream fs = null;

        /// <summary>
        /// Advances bytecount even at end of file, so bytecount can run past the last real index;
        /// returns false once the stream gives -1.
        /// </summary>
        private bool ReadByte()
        {
            curbyte = fs.ReadByte();
            bytecount++;
            return curbyte > -1;
        }

        /// <summary>
        /// Assembles eight bytes in file order as a big-endian IEEE 754 double in curDouble.
        /// Convert.ToByte throws OverflowException on the -1 end-of-file marker, which Read catches
        /// and reports as Failure.
        /// </summary>
        private void ReadDouble()
        {
            Span<byte> buff = stackalloc byte[8];
            for (int i = 0; i < buff.Length; i++)
            {
                ReadByte();
                buff[i] = Convert.ToByte(curbyte);
            }
            var l = BinaryPrimitives.ReadInt64BigEndian(buff);
            curDouble = BitConverter.Int64BitsToDouble(l);
        }

        /// <summary>
        /// Assembles four bytes most significant first into curbyte, so 00 00 01 2C gives 300. A
        /// value with the top bit set comes out negative because the result is an int.
        /// </summary>
        private void ReadUInt32()
        {
            int totalbytes = 4;
            ArrayList bytearr = new ArrayList();
            int result = 0;
            for (int n = 0; n < totalbytes; n++)
            {
                ReadByte();
                bytearr.Add(curbyte);
            }
            result = ((int)bytearr[0] << 24) | ((int)bytearr[1] << 16) | ((int)bytearr[2] << 8) | (int)bytearr[3];
            curbyte = result;
        }

        /// <summary>
        /// Same big-endian assembly for three bytes, giving 0 to 0xFFFFFF; FLV tag sizes,
        /// timestamps and stream ids use this width.
        /// </summary>
        private void ReadUInt24()
        {
            int totalbytes = 3;
            ArrayList bytearr = new ArrayList();
            int result = 0;
            for (int n = 0; n < totalbytes; n++)
            {
                ReadByte();
                bytearr.Add(curbyte);
            }
            result = ((int)bytearr[0] << 16) | ((int)bytearr[1] << 8) | (int)bytearr[2];
            curbyte = result;
        }

        /// <summary>
        /// Two-byte big-endian read, used for string lengths and to skip two-byte values.
        /// </summary>
        private void ReadUInt16()
        {
            int totalbytes = 2;
            ArrayList bytearr = new ArrayList();
            int result = 0;
            for (int n = 0; n < totalbytes; n++)
            {
                ReadByte();
                bytearr.Add(curbyte);
            }
            result = ((int)bytearr[0] << 8) | (int)bytearr[1];
            curbyte = result;
        }

        /// <summary>
        /// Splits one byte into its high nibble (first) and low nibble (last): 0x17 gives first = 1
        /// and last = 7. The left-then-right shift through a byte clears the high nibble.
        /// </summary>
        private void ReadUB4(out int first, out int last)
        {
            ReadByte();
            byte value8 = (byte)curbyte;
            byte n13 = (byte)(value8 >> 4);
            byte n8 = (byte)(value8 << 4);
            n8 = (byte)(n8 >> 4);
            first = n13;
            last = n8;
        }

        /// <summary>
        /// Places u8 as the top byte above a 24-bit value, as the FLV timestamp splits its bits:
        /// u24 = 0x000100 and u8 = 1 give 0x01000100.
        /// </summary>
        static int Combine24and8(int u24, int u8)
        {
            return (u8 << 24) | u24;
        }

        /// <summary>
        /// Reads a 16-bit length and then that many bytes, each widened to one char, so multi-byte
        /// text is not decoded. Reading stops once bytecount reaches metaTagDest.
        /// </summary>
        private string ReadString()
        {
            ReadUInt16();
            int length = curbyte;
            string str = string.Empty;
            for (int i = 0; i < length; i++)
            {
                if (metaTagDest > bytecount)
                {
                    ReadByte();
                    str = $"{str}{(char)curbyte}";
                }
                else
                {
                    return str;
                }
            }
            return str;
        }

        /// <summary>
        /// Same as ReadString with a 32-bit length; a length with the top bit set is negative, so
        /// the loop reads nothing.
        /// </summary>
        private string ReadLongString()
        {
            ReadUInt32();
            int length = curbyte;
            var str = new System.Text.StringBuilder();
            for (int i = 0; i < length; i++)
            {
                if (metaTagDest > bytecount)
                {
                    ReadByte();
                    str.Append((char)curbyte);
                }
                else
                {
                    break;
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// The value is consumed without being kept; only bytecount moves.
        /// </summary>
        private void ReadDate()
        {
            // time zone offset and milliseconds
            for (int i = 0; i < 10; i++)
            {
                ReadByte();
            }
        }

        /// <summary>
        /// For an object value only its first property name is read; GotoScriptEnd skips the rest,
        /// so no property inside an object reaches readValue.
        /// </summary>
        private void ReadScriptData()
        {
            ReadString();

            GotoScriptEnd();
        }

        /// <summary>
        /// Keeps the last four bytes, oldest in n4, and stops right after the sequence 02 00 00 09
        /// or at metaTagDest. The -1 start values keep a match from firing before four bytes have
        /// been read.
        /// </summary>
        private void GotoScriptEnd()
        {
            int n1 = -1;
            int n2 = -1;
            int n3 = -1;

            while (metaTagDest > bytecount)
            {
                ReadByte();
                int n4 = n3;
                n3 = n2;
                n2 = n1;
                n1 = curbyte;

                if (n4 == 2 && ((n3 << 16) | (n2 << 8) | n1) == 9)
                {
                    break;
                }
            }
        }

        public FlvInfoResult Result { get { return result; } }

        /// <summary>
        /// No signature is checked, so any file is walked as FLV; Size stays empty unless a
        /// metadata or video tag supplies one.
        /// </summary>
        private void Read()
        {
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                //FLV
                while (ReadByte())
                {
                    Convert.ToChar(curbyte);
                    // For the usual 9-byte header this byte is 9, so the loop breaks at bytecount
                    // 8 with the stream on PreviousTagSize0.
                    if (bytecount == 8)
                    {
                        bodyStart = curbyte;
                    }
                    if (bytecount >= 8)
                    {
                        if (bytecount >= bodyStart - 1)
                        {
                            break;
                        }
                    }
                }

                ReadUInt32(); // PreviousTagSize0

                // ReadTag returns false when fewer than two bytes remain, ending the walk.
                while (ReadTag())
                {
                    ReadUInt32(); //previoustagsize
                }
            }
            catch (Exception ex)
            {
                SetResult(ex);
            }
            finally
            {
                // Nulling the field lets DisposeManagedResources skip a stream that is already
                // closed.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }
        }

        private void SetResult(Exception ex)
        {
            // IOException, which includes a sharing violation, is reported as a locked file. A
            // missing file or folder, and any other failure, including running out of stack on
            // deep nesting, is reported as Failure.
            if (ex is IOException && !(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException))
            {
                result = FlvInfoResult.FileOpenInAnotherProcess;
                return;
            }
            result = FlvInfoResult.Failure;
        }

        /// <summary>
        /// Counts FLV video tags from 0; a keyframe is recorded as this index.
        /// </summary>
        int videotagcount = 0;
        FlvInfoResult result;

        #region Mp4

        /// <summary>
        /// Set by each tkhd atom and read by the mdhd and stts atoms after it, so those rely on
        /// tkhd being read first within the track.
        /// </summary>
        bool currenttrackisvideo = false;
        int codec = 0;
        int duration = 0;
        float framerate = 0;
        /// <summary>
        /// Units per second of the current video track from mdhd; stts uses it to turn sample
        /// durations into frames per second.
        /// </summary>
        int mediatimescale = 0;
        /// <summary>
        /// Once FLV metadata supplies a duration, tag timestamps no longer overwrite it.
        /// </summary>
        bool durationdefinedinmeta;

        /// <summary>
        /// The local stream shadows the fs field, so the FLV byte counter is untouched. The codec
        /// starts as MP4_Unknown and only an avc1 sample entry changes it.
        /// </summary>
        private void ReadMp4()
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                codec = (int)FlvCodec.MP4_Unknown;

                while (fs.Position < fs.Length)
                {
                    ReadAtom(fs);
                }
            }
            catch (Exception ex)
            {
                SetResult(ex);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// Reads an atom header, a 32-bit size and a four-character type, handles the types it
        /// knows, then seeks to the atom end. That final seek means a case that reads too little or
        /// too much does not shift the next atom. EnsureSufficientExecutionStack throws on very
        /// deep nesting, and ReadMp4 reports that as Failure.
        /// </summary>
        private void ReadAtom(FileStream fs)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            // read atom
            long start = fs.Position;
            // Cast through uint so sizes of 2^31 and above stay positive in the long.
            long size = (uint)ReadUInt32(fs);
            string atom = ReadString(fs);
            // check if small size is used
            if (size == 0)
            {
                // Size 0 runs the atom to the end of the file.
                size = fs.Length - fs.Position;
            }
            else if (size == 1)
            {
                // Size 1 means the real size is the 64-bit value after the type, making the header
                // 16 bytes.
                size = ReadUInt64(fs);
            }
            // an atom is at least as long as its header
            if (size < fs.Position - start)
            {
                // A size smaller than the header just read, such as 4 for an 8-byte header, cannot
                // be walked. At top level ReadMp4 then stops, while inside a container the
                // container's own end position is restored afterwards.
                fs.Position = fs.Length;
                return;
            }
            // mark end of atom
            long i = start + Math.Min(size, fs.Length - start);
            // read data
            switch (atom)
            {
                // container atoms
                case "moov":
                // The atom end is clamped to the file length. Container atoms are read as runs of
                // child atoms up to that end.
                case "trak":
                case "mdia":
                case "minf":
                case "stbl":
                    while (fs.Position < i) ReadAtom(fs);
                    break;
                // additional skip for 'stsd'
                case "stsd":
                    // Skips 12 bytes after the header and takes the next four as the first sample
                    // entry's format code.
                    fs.Position += 8;
                    fs.Position += 4;
                    string codecString = ReadString(fs);
                    SetMp4Codec(codecString);
                    break;
                // movie header atom
                case "mvhd":
                    // The first byte is the version and the next three flag bytes are skipped.
                    // Version 0 stores times and duration in 32 bits, other versions in 64.
                    byte b = ReadByte(fs);
                    ReadByte(fs);
                    ReadByte(fs);
                    ReadByte(fs);
                    {
                        int timescale = 0;
                        long duration = 0;
                        // version 0
                        if (b == 0)
                        {
                            // skip creation time
                            ReadUInt32(fs);
                            // skip modification time
                            ReadUInt32(fs);
                            // read timescale
                            timescale = ReadUInt32(fs);
                            // read duration
                            duration = ReadUInt32(fs);
                            // skip rest of stuff
                            ReadUInt32(fs);
                        }
                        else
                        {
                            // skip creation time
                            ReadUInt64(fs);
                            // skip modification time
                            ReadUInt64(fs);
                            // read timescale
                            timescale = ReadUInt32(fs);
                            // read duration
                            duration = ReadUInt64(fs);
                            // skip rest of stuff
                            ReadUInt32(fs);
                        }

                        // calculate duration
                        float dts = (float)duration / (float)timescale;
                        // Converts to milliseconds: timescale 600 and duration 36000 give 60
                        // seconds, stored as 60000. The local duration shadows the field, hence
                        // this.duration.
                        this.duration = (int)(dts * 1000);
                    }
                    break;
                // track header atom
                case "tkhd":
                    // version 1
                    if (ReadByte(fs) == 1)
                    {
                        // Past the version byte, version 0 needs 75 bytes to reach the width:
                        // flags, 32-bit times, ids, reserved fields, layer, group, volume and
                        // matrix. Version 1 adds 12 bytes for its 64-bit times and duration.
                        fs.Position += 87;
                    }
                    // version 0
                    else
                    {
                        fs.Position += 75;
                    }
                    // read width
                    int width = ReadUInt16(fs);
                    // Width and height are 16.16 fixed point; only their integer halves are read,
                    // and these two bytes are the width's fraction.
                    fs.Position += 2;
                    // read height
                    int height = ReadUInt16(fs);
                    // check if track is video track and store size
                    if (width > 0 && height > 0)
                    {
                        // Each video track overwrites size, so with several video tracks the last
                        // one read wins.
                        this.size = new System.Drawing.Size(width, height);
                        this.currenttrackisvideo = true;
                    }
                    else
                    {
                        this.currenttrackisvideo = false;
                    }
                    break;
                // sync info atom
                case "stss":
                    // Skips version and flags. Sync sample numbers are appended as stored for any
                    // track, and the loop also stops at the atom end.
                    fs.Position += 4;
                    // read count
                    int count = ReadUInt32(fs);
                    // read sync samples
                    for (int n = 0; n < count && fs.Position + 4 <= i; n++)
                    {
                        int keyframe = ReadUInt32(fs);
                        this.keyframes.Add(keyframe);
                    }
                    break;
                // sample time info atom
                case "stts":
                    // Entries are pairs of sample count and per-sample duration, and frames per
                    // second is samples * timescale / ticks. For example, 250 samples of 512 ticks
                    // at timescale 12800 give 128000 ticks and 25 fps. Audio tracks are skipped.
                    fs.Position += 4;
                    // read count
                    int count2 = ReadUInt32(fs);
                    // check if video track
                    if (this.currenttrackisvideo)
                    {
                        long samples = 0;
                        long ticks = 0;
                        // read frame duration
                        for (int n = 0; n < count2 && fs.Position + 8 <= i; n++)
                        {
                            // Both fields are cast through uint so large counts do not turn
                            // negative.
                            long sampleCount = (uint)ReadUInt32(fs);
                            samples += sampleCount;
                            ticks += sampleCount * (uint)ReadUInt32(fs);
                        }
                        // A zero tick total leaves the frame rate unchanged rather than dividing
                        // by zero.
                        if (ticks > 0)
                        {
                            this.framerate = (float)((double)samples * this.mediatimescale / ticks);
                        }
                    }
                    break;
                // media header atom
                case "mdhd":
                    // read version
                    {
                        // Version byte, then three flag bytes; version 0 skips two 32-bit times
                        // and other versions two 64-bit ones to reach the timescale.
                        byte mb = ReadByte(fs);
                        fs.Position += 3;

                        // version 0
                        if (mb == 0)
                        {
                            fs.Position += 4;
                            fs.Position += 4;
                        }
                        // version 1
                        else
                        {
                            fs.Position += 8;
                            fs.Position += 8;
                        }

                        // read timescale
                        int time_scale = ReadUInt32(fs);
                        // calculate frame rate
                        if (this.currenttrackisvideo)
                        {
                            // The media timescale is kept, and stts turns it into a frame rate
                            // from the sample durations.
                            this.mediatimescale = time_scale;
                        }
                        // skip rest of header
                        if (mb == 0)
                        {
                            // Reads past the duration, whose width again follows the version.
                            ReadUInt32(fs);
                        }
                        else
                        {
                            ReadUInt64(fs);
                        }
                    }
                    break;
            }
            // seek to atom end
            fs.Position = i;
        }

        /// <summary>
        /// Compares case-insensitively; any code other than avc1 leaves the codec as it was.
        /// </summary>
        private void SetMp4Codec(string codecString)
        {
            if (codecString.ToLower() == "avc1")
            {
                this.codec = (int)FlvCodec.MP4_H264;
            }
        }

        /// <summary>
        /// One char per byte, so end of file yields char 0xFFFF.
        /// </summary>
        private string ReadString(FileStream fs)
        {
            List<char> arr_string = new List<char>();
            for (int n = 0; n < 4; n++)
            {
                arr_string.Add((char)fs.ReadByte());
            }
            return new string(arr_string.ToArray());
        }

        /// <summary>
        /// Returned signed, so values of 2^31 and up come back negative; callers that need the full
        /// range cast to uint. Each missing byte at end of file becomes 0xFF.
        /// </summary>
        private int ReadUInt32(FileStream fs)
        {
            Span<byte> buff = stackalloc byte[4];
            for (int i = 0; i < buff.Length; i++)
            {
                buff[i] = (byte)fs.ReadByte();
            }
            return BinaryPrimitives.ReadInt32BigEndian(buff);
        }

        /// <summary>
        /// Unsigned big-endian value, 0 to 65535.
        /// </summary>
        private int ReadUInt16(FileStream fs)
        {
            Span<byte> buff = stackalloc byte[2];
            for (int i = 0; i < buff.Length; i++)
            {
                buff[i] = (byte)fs.ReadByte();
            }
            return BinaryPrimitives.ReadUInt16BigEndian(buff);
        }

        /// <summary>
        /// Big-endian 64-bit value returned signed.
        /// </summary>
        private long ReadUInt64(FileStream fs)
        {
            Span<byte> buff = stackalloc byte[8];
            for (int i = 0; i < buff.Length; i++)
            {
                buff[i] = (byte)fs.ReadByte();
            }
            return BinaryPrimitives.ReadInt64BigEndian(buff);
        }

        /// <summary>
        /// End of file (-1) casts to 255, indistinguishable from a real byte.
        /// </summary>
        private byte ReadByte(FileStream fs)
        {
            return (byte)fs.ReadByte();
        }

        #endregion Mp4

        #region FLV

        /// <summary>
        /// bytecount value at which the current script tag body ends; every metadata reader checks
        /// it before reading further.
        /// </summary>
        int metaTagDest;
        /// <summary>
        /// Kept across values until ReadMetaTag turns them into size.
        /// </summary>
        int m_width = 0, m_height = 0;

        /// <summary>
        /// Steps through the tag in a fixed order: the type byte (9 is taken as video, 18 as script
        /// data), the 24-bit body size, a 24-bit timestamp with an 8-bit upper extension, the
        /// stream id, then the body. The counter reaches 6, which matches no case.
        /// </summary>
        private bool ReadTag()
        {
            int n1 = bytecount;
            int n2 = -1;
            dataSize = 0;
            int n4 = 0;
            bool videoTag = false;
            bool metaTag = false;
            while (n2 < 6)
            {
                n2++;
                switch (n2)
                {
                    case 0:
                        ReadByte();
                        videoTag = (curbyte == 9);
                        metaTag = (curbyte == 18);
                        break;

                    case 1:
                        ReadUInt24();
                        dataSize = curbyte;
                        break;

                    case 2:
                        ReadUInt24();
                        n4 = curbyte;
                        break;

                    case 3:
                        ReadByte();
                        n4 = Combine24and8(n4, curbyte);
                        // Unless metadata set a duration, each positive timestamp replaces
                        // duration, so after the walk it holds the last positive one.
                        if (n4 > 0 && !durationdefinedinmeta)
                        {
                            duration = n4;
                        }
                        break;

                    case 4:
                        ReadUInt24(); //streamid
                        break;

                    case 5:
                        // Seek then skips whatever the body readers left, so the next read starts
                        // on the previous-tag-size field.
                        n1 = bytecount;
                        if (videoTag)
                        {
                            ReadVideoTag();
                        }
                        else if (metaTag)
                        {
                            ReadMetaTag();
                        }
                        Seek(n1, dataSize);
                        break;
                }
            }
            // True while at least two bytes remain.
            return (fs.Position < fs.Length - 1);
        }

        /// <summary>
        /// Skips the type byte of the script name, so the first readValue takes that name as its
        /// key and the type byte after it decides how the rest, such as an array, is read. Width
        /// and height of 0 give Size.Empty, which the Filename setter treats as not recognised. Any
        /// size an earlier video tag set is overwritten here.
        /// </summary>
        private void ReadMetaTag()
        {
            metaTagDest = bytecount + dataSize;
            ReadByte(); //value type
            while (metaTagDest > bytecount)
            {
                if (!readValue())
                {
                    break;
                }
            }
            this.size = new SD.Size(m_width, m_height);
        }

        /// <summary>
        /// Reads a 32-bit count and then that many key-value pairs through readValue, stopping
        /// early at the tag end; nested arrays recurse through here.
        /// </summary>
        private void readArray()
        {
            ReadUInt32();
            int count = curbyte;
            for (int i = 0; i < count; i++)
            {
                if (!readValue())
                    break;
            }
        }

        /// <summary>
        /// Only type 0 numbers are kept, as a double; other types are consumed and discarded. A
        /// matched name whose value is not a number stores 0. Names are compared
        /// case-insensitively.
        /// </summary>
        private bool readValue()
        {
            if (bytecount >= metaTagDest)
                return false;
            string key = ReadString(); //propertyname
            ReadByte();
            byte num = (byte)curbyte;
            // A type byte that lands on the tag end ends the loop without reading a value.
            if (bytecount >= metaTagDest)
                return false;

            double m_dataVal = 0.0;

            switch (num)
            {
                case 0:
                    ReadDouble();
                    m_dataVal = curDouble;
                    break;

                case 1:
                    ReadByte(); // bool
                    break;

                case 2:
                    ReadString();
                    break;

                case 3:
                    ReadScriptData();
                    break;

                case 4:
                    ReadString();
                    break;

                case 7:
                    ReadUInt16();
                    break;

                case 8:
                    readArray();
                    break;

                case 0xa:
                    readArray();
                    break;

                case 0xb:
                    ReadDate();
                    break;

                case 12:
                    ReadLongString();
                    break;

                // Any other type consumes one byte.
                default:
                    ReadByte();
                    break;
            }

            if (key.ToLowerInvariant() == "width")
            {
                m_width = (int)m_dataVal;
            }
            else if (key.ToLowerInvariant() == "height")
            {
                m_height = (int)m_dataVal;
            }
            else if (key.ToLowerInvariant() == "duration")
            {
                durationdefinedinmeta = true;
                // Metadata gives seconds, so 12.5 becomes 12500, the same millisecond unit the MP4
                // path stores.
                duration = (int)(m_dataVal * 1000);
            }
            else if (key.ToLowerInvariant() == "framerate")
            {
                framerate = (float)m_dataVal;
            }
            return true;
        }

        /// <summary>
        /// Step 0 reads the flags byte and skips step 1. Step 2 collects the whole body into
        /// docframe: the flags byte still in curbyte plus dataSize - 1 more bytes, so the following
        /// Seek has nothing left to skip.
        /// </summary>
        private void ReadVideoTag()
        {
            int n1 = -1;
            int n2 = 0;
            int n4 = 0;
            while (n1 < 3)
            {
                n1++;
                switch (n1)
                {
                    case 0:
                        ReadUB4(out n2, out n4);
                        // A zero codec nibble keeps the previous codec; a frame-type nibble of 1
                        // records this tag's index as a keyframe.
                        if (n4 != 0)
                        {
                            codec = n4;
                        }
                        if (n2 == 1)
                        {
                            keyframes.Add(videotagcount);
                        }
                        n1++;
                        break;

                    case 2:
                        ArrayList arrayList = new ArrayList();
                        arrayList.Add((byte)curbyte);
                        for (int n = 0; n < dataSize - 1; n++)
                        {
                            if (!ReadByte())
                            {
                                break;
                            }
                            arrayList.Add((byte)curbyte);
                        }
                        byte[] docframe = (byte[])arrayList.ToArray(typeof(byte));
                        int width = 0;
                        int heigth = 0;
                        if (n4 == 2 && docframe.Length >= 10)
                        {
                            // For codec 2, n5 is a 3-bit size code taken from the low two bits of
                            // byte 4 and the top bit of byte 5. Codes 0 and 1 carry explicit 8-bit
                            // or 16-bit dimensions, codes 2 to 6 pick fixed sizes, and code 7
                            // leaves both at 0.
                            int n5 = ((int)(docframe[4] & 0x03) << 1) | docframe[5] >> 7;
                            if (n5 == 0)
                            {
                                // Each 8-bit value straddles two bytes by one bit: the width is
                                // the low seven bits of byte 5 plus the top bit of byte 6, and the
                                // height is taken the same way from bytes 6 and 7.
                                width = ((byte)((docframe[5] << 1)
                                    | (docframe[6] >> 7)));
                                heigth = ((byte)((docframe[6] << 1)
                                    | (docframe[7] >> 7)));
                            }
                            else if (n5 == 1)
                            {
                                // The 16-bit values are offset by one bit the same way. With byte
                                // 4's low bits zero, bytes 5 to 9 of 80 A0 00 78 00 give width
                                // 0x140 = 320 and height 0xF0 = 240.
                                width = ((ushort)((((docframe[5] << 1) & 0xff) | (docframe[6] >> 7)) << 8)) | ((docframe[6] << 1) & 0xff) | (docframe[7] >> 7);
                                heigth = ((ushort)((((docframe[7] << 1) & 0xff) | (docframe[8] >> 7)) << 8)) | ((docframe[8] << 1) & 0xff) | (docframe[9] >> 7);
                            }
                            else if (n5 == 2)
                            {
                                width = 352;
                                heigth = 288;
                            }
                            else if (n5 == 3)
                            {
                                width = 176;
                                heigth = 144;
                            }
                            else if (n5 == 4)
                            {
                                width = 128;
                                heigth = 96;
                            }
                            else if (n5 == 5)
                            {
                                width = 320;
                                heigth = 240;
                            }
                            else if (n5 == 6)
                            {
                                width = 160;
                                heigth = 120;
                            }
                            else if (n5 == 7)
                            {
                                // custom size
                            }
                        }
                        else if (n4 == 3 && docframe.Length >= 14)
                        {
                            // For codec 3, width and height each come from the 12 bits after a
                            // 4-bit block size, at bytes 1 to 2 and 3 to 4.
                            width = ((docframe[1] & 0xf) << 8) | docframe[2];
                            // For example, bytes 1 and 2 of 31 40 give width 0x140 = 320; bytes 3
                            // and 4 give the height the same way.
                            heigth = ((docframe[3] & 0xf) << 8) | docframe[4];
                        }
                        // Only the first tag that yields a non-zero size sets it, because a 0 by 0
                        // result equals Size.Empty and lets later tags try again.
                        if (size == SD.Size.Empty)
                        {
                            if ((n4 == 2) || (n4 == 3))
                            {
                                size = new SD.Size(width, heigth);
                            }
                        }
                        break;
                }
            }
            videotagcount++;
        }

        /// <summary>
        /// Because bytecount is the last byte index, starting at 20 and skipping 100 stops at
        /// bytecount 120, unless the file ends first.
        /// </summary>
        private void Seek(int startByte, int skipBytes)
        {
            int n = (startByte + skipBytes);
            while (n > bytecount)
            {
                if (!ReadByte())
                {
                    break;
                }
            }
        }

        #endregion FLV
        public SD.Size Size { get { return size; } }
        private SD.Size size = SD.Size.Empty;
        /// <summary>
        /// The stored int is either an FLV codec nibble or an MP4 value from ReadMp4, cast to the
        /// enum.
        /// </summary>
        public FlvCodec Codec { get { return (FlvCodec)codec; } }
        /// <summary>
        /// Milliseconds from MP4 headers or FLV metadata, or else the last positive FLV tag
        /// timestamp.
        /// </summary>
        public int Duration { get { return duration; } }
        /// <summary>
        /// Holds FLV video-tag indexes with the keyframe flag, or MP4 sync sample numbers; cleared
        /// for each new file.
        /// </summary>
        readonly List<int> keyframes = new List<int>();

        /// <summary>
        /// Closes the FLV stream only if a read left it open; the MP4 stream is local to ReadMp4.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
        }

    }
}

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource
{
    /// <summary>
    /// Static helpers for fixed-point conversion, sign-bit packing, bit masks and byte-order
    /// conversion.
    /// </summary>
    public sealed class BitOps
    {
        /// <summary>
        /// Converts to 16.16 fixed point, scaling the fraction by 65536. For example, 1.5 gives i =
        /// 1 and rem = 32768, so the result is 0x18000. Negative values round down with Floor, so
        /// -0.5 gives i = -1 and a fraction of 0.5.
        /// </summary>
        public static int ToFixedBits32(float f)
        {
            int i = (int)Math.Floor(f);
            int rem = (int)((f - i) * 65536);
            return (i << 16) | rem;
        }

        /// <summary>
        /// Keeps only the low 32 bits of the 64-bit result.
        /// </summary>
        public static uint PackBits(int value)
        {
            return (uint)PackBits((long)value);
        }

        /// <summary>
        /// Returns the two's-complement bits of value, and for a negative value also sets the bit
        /// at GetUsedBits - 1. For -3 that is bit 2, already set in ...FFFD.
        /// </summary>
        public static ulong PackBits(long value)
        {
            ulong posPart = (ulong)value;

            if (value < 0)
            {
                posPart = posPart | (1u << ((int)GetUsedBits(value) - 1));
            }

            return posPart;
        }

        public static uint GetUsedBits(int value)
        {
            return GetUsedBits((long)value);
        }

        /// <summary>
        /// Counts magnitude bits plus one for a sign bit: 0 gives 1, 3 gives 3, and both 4 and -4
        /// give 4.
        /// </summary>
        public static uint GetUsedBits(long value)
        {
            uint result = 1;

            if (value < 0)
                value = -value;

            while (value > 0)
            {
                value >>= 1;
                ++result;
            }

            return result;
        }

        /// <summary>
        /// The unsigned overloads widen to ulong and use the unsigned count, which adds no sign
        /// bit.
        /// </summary>
        public static uint GetUsedBits(ushort value)
        {
            return GetUsedBits((ulong)value);
        }

        public static uint GetUsedBits(uint value)
        {
            return GetUsedBits((ulong)value);
        }

        /// <summary>
        /// Scans from bit 63 down to bit 1 for the highest set bit and returns its position plus
        /// one, at least 1: 5 gives 3, 3 gives 2 and 0 gives 1.
        /// </summary>
        public static uint GetUsedBits(ulong value)
        {
            uint result = 64;

            for (uint n = 63; n > 0; n--)
            {
                if (BitOps.IsolateBits(value, n, 1) != 0)
                    break;

                --result;
            }

            return Math.Max(result, 1);
        }

        /// <summary>
        /// Sets bitCount ones starting at bit bitStart: (4, 3) gives 0x70. A range past bit 63
        /// throws OverflowException, and a count of 0 gives 0.
        /// </summary>
        public static ulong CreateBitMask(uint bitStart, uint bitCount)
        {
            if (bitStart > 64 || bitCount + bitStart > 64)
                throw new OverflowException("Cannot isolate more than 64 bits");

            ulong isolateBit = 0;

            if (bitCount == 0)
                return 0;

            for (uint n = 0; n < bitCount + bitStart; n++)
                if (n >= bitStart)
                    isolateBit |= 1ul << (int)n;

            return isolateBit;
        }

        /// <summary>
        /// Keeps the selected bits in place: 0xF5 with (4, 4) gives 0xF0.
        /// </summary>
        public static ulong IsolateBits(ulong value, uint bitStart, uint bitCount)
        {
            if (bitStart > 64 || bitCount + bitStart > 64)
                throw new OverflowException("Cannot isolate more than 64 bits");

            return CreateBitMask(bitStart, bitCount) & value;
        }

        /// <summary>
        /// Same mask, then shifted down to bit 0: 0xF5 with (4, 4) gives 0xF.
        /// </summary>
        public static ulong IsolateAndShiftBits(ulong value, uint bitStart, uint bitCount)
        {
            if (bitStart > 64 || bitCount + bitStart > 64)
                throw new OverflowException("Cannot isolate more than 64 bits");

            return (CreateBitMask(bitStart, bitCount) & value) >> (ushort)bitStart;
        }

        /// <summary>
        /// Writes the least significant byte first: 0x1234 gives 34 12.
        /// </summary>
        public static byte[] ToByteArray(ushort value)
        {
            byte[] buffer = new byte[2];

            BinaryPrimitives.WriteUInt16LittleEndian(buffer, value);

            return buffer;
        }

        public static byte[] ToByteArray(uint value)
        {
            byte[] buffer = new byte[4];

            BinaryPrimitives.WriteUInt32LittleEndian(buffer, value);

            return buffer;
        }

        public static byte[] ToByteArray(ulong value)
        {
            byte[] buffer = new byte[8];

            BinaryPrimitives.WriteUInt64LittleEndian(buffer, value);

            return buffer;
        }

        /// <summary>
        /// The right shift is arithmetic, so negative values round-trip too: 0xFFFF8000 gives -1 +
        /// 0.5 = -0.5, the value ToFixedBits32(-0.5) produces.
        /// </summary>
        public static float FromFixedBits(int i)
        {
            // The inverse of ToFixedBits32. It divides by 65536, so 0x18000 returns to 1.5.
            return (float)(i >> 16) + ((float)(i & 0xFFFF) / 65536.0f);
        }

        /// <summary>
        /// Sign-extends a usedBits-wide field by filling every higher bit when its top bit is set:
        /// 0b101 with usedBits 3 becomes ...FFFD, which is -3 as a long.
        /// </summary>
        public static ulong UnpackBits(ulong value, uint usedBits)
        {
            ulong result = value;

            if ((value & (1ul << ((int)usedBits - 1))) > 0)
                result |= CreateBitMask(usedBits, 64 - usedBits);

            return result;
        }

        /// <summary>
        /// Reads most significant byte first, the reverse of ToByteArray: 12 34 gives 0x1234, so
        /// ToByteArray output comes back byte-swapped.
        /// </summary>
        public static ulong FromByteArray(byte[] array)
        {
            ulong result = 0;

            for (int n = 0; n < array.Length; n++)
                result |= ((ulong)array[n] << (8 * (array.Length - 1 - n)));

            return result;
        }
    }
}
namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    /// <summary>
    /// Each constructor fills either the character map with an asset name or the range list, so
    /// CreateFontGenerator feeds each instance through exactly one of those branches.
    /// </summary>
    public sealed class FontDefinition
    {
        private readonly string? name = Zaldaren.Drawing.Text.Fonts.DefaultFont;
        private readonly SD.FontStyle fontstyle;
        private readonly Dictionary<char, Tuple<char, char>> text = new();
        private readonly string assetName;
        private readonly string html = string.Empty;
        public string Name { get { return name; } }
        public SD.FontStyle FontStyle { get { return fontstyle; } }

        /// <summary>
        /// Falls back to Name when no asset name was given; the range constructor never sets one.
        /// </summary>
        public string AssetName { get { return assetName ?? Name; } }

        public Dictionary<char, Tuple<char, char>> Text { get { return text; } }

        public string Html { get { return html; } }

        private readonly AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange[]? characterranges;

        public AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange[]? CharacterRanges
        {
            get { return characterranges; }
        }

        public IEnumerable<ushort>? ExtraGlyphs { get; }

        /// <summary>
        /// Requires a non-empty map; Any() on a null map throws ArgumentNullException instead of
        /// the ArgumentException below.
        /// </summary>
        public FontDefinition(string? name, SD.FontStyle fontStyle, Dictionary<char, Tuple<char, char>> text, string assetName, IEnumerable<ushort>? extraGlyphs)
        {
            if (!text.Any())
            {
                throw new ArgumentException("A valid string must be defined.", nameof(text));
            }
            ExtraGlyphs = extraGlyphs;
            this.name = name;
            this.fontstyle = fontStyle;
            this.text = text;
            this.assetName = assetName;
        }

        /// <summary>
        /// Text stays the empty dictionary from the field initializer, so this instance takes only
        /// the range branch.
        /// </summary>
        public FontDefinition(string? name, SD.FontStyle fontStyle, SWF.CharacterRange[] characterRanges)
        {
            if (characterRanges == null || characterRanges.Length == 0)
            {
                throw new ArgumentException("At least one CharacterRange must be defined.", nameof(characterRanges));
            }
            this.name = name;
            this.fontstyle = fontStyle;
            this.characterranges = characterRanges;
        }

        /// <summary>
        /// Maps Bold and Italic from the System.Drawing style; Underline and Strikeout have no
        /// counterpart here and are dropped.
        /// </summary>
        public static SWF.FontGenerator CreateFontGenerator(List<FontDefinition> fonts)
        {
            var fg = new SWF.FontGenerator();
            fg.ClearFontDefinitions();
            foreach (var f in fonts)
            {
                AxInterop.ShockwaveFlashObjects.SwfGen.FontStyle fs = AxInterop.ShockwaveFlashObjects.SwfGen.FontStyle.Normal;
                if ((f.FontStyle & SD.FontStyle.Bold) > 0)
                {
                    fs = fs | AxInterop.ShockwaveFlashObjects.SwfGen.FontStyle.Bold;

                }
                if ((f.FontStyle & SD.FontStyle.Italic) > 0)
                {
                    fs = fs | AxInterop.ShockwaveFlashObjects.SwfGen.FontStyle.Italic;
                }
                if (f.CharacterRanges != null)
                {
                    foreach (var cr in f.CharacterRanges)
                    {
                        // The null handler is cast to select the overload that takes a progress
                        // handler.
                        fg.AddFontDefinition(f.Name, fs, cr, (FontGeneratorProgressEventHandler)null);
                    }
                }
                if (!string.IsNullOrEmpty(f.Html))
                {
                    try
                    {
                        // Any exception from the HTML path is swallowed, and the loop continues
                        // with the remaining fonts.
                        fg.AddFontDefinitions(f.Html, false, null);
                    }
                    catch (Exception)
                    {
                    }
                }
                if (f.Text.Any())
                {
                    fg.AddFontDefinition(f.Name, fs, f.Text, false, (FontGeneratorProgressEventHandler)null, f.AssetName);
                }
            }

            return fg;
        }
    }
}
