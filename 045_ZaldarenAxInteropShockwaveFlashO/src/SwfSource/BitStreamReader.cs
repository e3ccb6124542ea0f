/*
 * Reads a most-significant-bit-first bit stream over a Stream, mixing sub-byte fields, whole
 * bytes, little-endian integers, packed arrays and UTF-8 strings. The state is one pending byte
 * plus a count of its unread bits, and ReadByte(uint) is the single place bit reads pull new
 * bytes; ReadBits, the integer readers and the packed-array readers all build on it. When the
 * underlying Stream has moved without the reader, its Position no longer matches lastPosition, and
 * the leftover bits are dropped. The reader also records where each character ID was read and
 * holds a context dictionary that can be copied to another reader.
 */
using System;
using System.Text;
using System.IO;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource
{
    public sealed class BitStreamReader
	{
        private Stream stream;
        byte pendingChar;
        bool _peaked;

        /// <summary>
        /// Number of bits of pendingChar not yet consumed; 8 means none are pending, so the next
        /// bit read loads a fresh byte.
        /// </summary>
        int bitOffset = 8;
        /// <summary>
        /// Stream position just after pendingChar was loaded; starts at -1 so the first read always
        /// resets bitOffset.
        /// </summary>
        long lastPosition = -1;

        Hashtable _characterReferences = new Hashtable();
        IDictionary _context = new Hashtable();

        public BitStreamReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Loads the next byte without consuming it; when bits are still pending it returns the
        /// partly consumed current byte instead.
        /// </summary>
        public byte Peek()
        {
            if (bitOffset == 8 && !_peaked)
            {
                pendingChar = (byte)stream.ReadByte();               
                lastPosition = stream.Position;
                _peaked = true;
            }
           return pendingChar;
        }

        public string ReadString()
        {
            return ReadString(true, 0);
        }

        public void Read(IBitStreamReadable o)
        {
            o.Read(this);
        }

        public bool ReadBit()
        {
            return ReadBits(1) == 1;
        }

        /// <summary>
        /// Null-terminated strings are measured first by scanning to the zero byte and then
        /// rewinding, so the bytes are read in one block. Reads go straight to the Stream, so the
        /// string always starts on a byte boundary.
        /// </summary>
        public string ReadString(bool nullTerminate, int length)
        {
            if (nullTerminate)
            {
                // A peeked byte has already been taken from the Stream, so the rewind target steps
                // back one to read it again.
                long position = _peaked ? stream.Position - 1 : stream.Position;
                try
                {
                    length = 0;
                    while (ReadByte() != 0)
                    {
                        length++;
                        if (stream.Position == stream.Length)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // Restoring Position makes it differ from lastPosition, so the next bit read
                    // drops any leftover bits.
                    stream.Position = position;
                }
            }

            if (length > 0)
            {
                // Strings over 256 bytes use a pooled array; shorter ones fit on the stack. A
                // rented array can be longer than asked, hence the slice to length.
                byte[] rented = length > 256
                    ? ArrayPool<byte>.Shared.Rent(length)
                    : null;

                try
                {
                    Span<byte> span = rented != null
                        ? rented.AsSpan(0, length)
                        : stackalloc byte[length];

                    stream.ReadExactly(span);
                    string str = Encoding.UTF8.GetString(span);

                    // Consumes the zero terminator that the scan counted past.
                    if (nullTerminate)
                        stream.ReadByte();

                    return str;
                }
                finally
                {
                    if (rented != null)
                        ArrayPool<byte>.Shared.Return(rented);
                }
            }

            // A length of zero returns here without reading; in the null-terminated case the
            // Stream is left at the rewound position.
            return string.Empty;
        }

        public void Align()
        {
            if (bitOffset != 8)
            {
                bitOffset = 8;               
                // Updating lastPosition keeps the position check in ReadByte from resetting again.
                lastPosition = stream.Position;
            }
        }

        public void Close()
        {
            stream.Close();
        }

        /// <summary>
        /// Returns up to 8 bits, high bits first, right-aligned in the result. Example: bitOffset 3
        /// and 5 bits asked gives bitsRemaining -2, so the last 3 bits of the old byte are shifted
        /// left by 2 and the top 2 bits of the next byte are ORed in, leaving bitOffset at 6.
        /// </summary>
        public byte ReadByte(uint bitsToRead)
        {
            // The Stream moved outside this reader, so pending bits no longer belong to the
            // current position.
            if (lastPosition != stream.Position)
            {
                lastPosition = stream.Position;
                bitOffset = 8;
            }

            if (bitOffset == 8 && !_peaked)
            {
                pendingChar = (byte)stream.ReadByte();
                lastPosition = stream.Position;
            }

            // A peeked byte counts as consumed once any bits are taken from it.
            if (bitsToRead > 0)
            {
                _peaked = false;
            }

            if (bitsToRead > 8)
            {
                throw new OverflowException("Cannot read more than 8 bits");
            }

            long bitsRemaining = bitOffset - bitsToRead;
            byte readBits;
            if (bitsRemaining >= 0)
            {
                // Takes the bitsToRead bits just below bitOffset, e.g. offset 8 and 3 bits takes
                // bits 7 to 5.
                readBits = (byte)BitOps.IsolateAndShiftBits(pendingChar, (uint)(bitOffset - bitsToRead), bitsToRead);
                bitOffset -= (int)bitsToRead;
            }
            else
            {
                readBits = (byte)(BitOps.IsolateAndShiftBits(pendingChar, 0, (uint)bitOffset) << (int)-bitsRemaining);
                // No end check is made for an InflaterInputStream; other streams throw here
                // instead of reading past their end.
                if (!(stream is InflaterInputStream) && stream.Position == stream.Length)
                {
                    throw new BitStreamReaderException("End of stream reached");
                }
                pendingChar= (byte)stream.ReadByte();
                lastPosition = stream.Position;
                bitOffset = 8 + (int)bitsRemaining;
                readBits |= (byte)(pendingChar >> 8 + (int)bitsRemaining);
            }
            // A fully consumed byte resets to 8 so the next call loads a new one.
            if (bitOffset == 0)
            {
                bitOffset = 8;
            }

            return readBits;
        }

        /// <summary>
        /// Splits the request into byte-sized reads, putting any odd remainder first so later
        /// chunks are whole bytes. Example: 13 bits reads 5 bits into bits[0], then 8 bits into
        /// bits[1].
        /// </summary>
        public ulong ReadBits(uint bitsToRead)
        {
            if (bitsToRead > 64)
            {
                throw new OverflowException("Cannot read  more than 64 bits");
            }

            byte[] bits = new byte[(bitsToRead >> 3) + ((bitsToRead % 8 != 0)? 1 : 0)];
            int count = 0;

            for (ulong i = 0; i < bitsToRead; count++)
            {
				uint b = (uint)(bitsToRead - i);
                if ((b % 8) != 0)
                {
                    b = b % 8;
                }
                else if (b > 8)
                {
                    b = 8;
                }
                bits[count] = ReadByte(b);
                i += b;
            }
            return BitOps.FromByteArray(bits);
        }

        public byte ReadByte()
        {
            return ReadByte(8);
        }

        /// <summary>
        /// Copies raw bytes from the Stream, so it needs no pending bits and no peeked byte.
        /// </summary>
        public void ReadBytes(byte[] buffer, int offset, int count)
        {
            if (bitOffset != 8)
            {
                throw new InvalidOperationException("Only read a byte array when the stream is aligned to byte boundaries");
            }
            if (_peaked)
            {
                throw new InvalidOperationException("Only read a byte array when no bytes have been peeked");
            }
            stream.ReadExactly(buffer, offset, count);
            lastPosition = stream.Position;
        }

        /// <summary>
        /// The first byte read goes to index 1, making it the low byte of the result.
        /// </summary>
        public ushort ReadWord()
        {
            byte[] bytes = new byte[2];

            bytes[1] = ReadByte();
            bytes[0] = ReadByte();

            return (ushort)BitOps.FromByteArray(bytes);
        }

        public uint ReadDWord()
        {
            byte[] bytes = new byte[4];

            bytes[3] = ReadByte();
            bytes[2] = ReadByte();
            bytes[1] = ReadByte();
            bytes[0] = ReadByte();

            return (uint)BitOps.FromByteArray(bytes);
        }

        public ulong ReadQWord()
        {
            // Little-endian: all 8 bytes are read, the first byte being the low byte.
            byte[] bytes = new byte[8];

            bytes[7] = ReadByte();
            bytes[6] = ReadByte();
            bytes[5] = ReadByte();
            bytes[4] = ReadByte();
            bytes[3] = ReadByte();
            bytes[2] = ReadByte();
            bytes[1] = ReadByte();
            bytes[0] = ReadByte();

            return BitOps.FromByteArray(bytes);
        }


        /// <summary>
        /// A header of headerBits bits plus sizeAdjust gives the width of every value that follows;
        /// the sum is cast to byte, and a width above 64 makes ReadBits throw. The signed variants
        /// pass each raw value and its width through BitOps.UnpackBits before narrowing.
        /// </summary>
        public sbyte[] ReadPackedSBytes(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            sbyte[] values = new sbyte[count];
            for (int i = 0; i < count; i++)
                values[i] = (sbyte)BitOps.UnpackBits(ReadBits(bitsPerValue), bitsPerValue);
            return values;
        }
        public short[] ReadPackedSWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            short[] values = new short[count];
            for (int i = 0; i < count; i++)
                values[i] = (short)BitOps.UnpackBits(ReadBits(bitsPerValue), bitsPerValue);
            return values;
        }
        public int[] ReadPackedSDWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = (int)BitOps.UnpackBits(ReadBits(bitsPerValue), bitsPerValue);
            return values;
        }
        public long[] ReadPackedSQWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            long[] values = new long[count];
            for (int i = 0; i < count; i++)
                values[i] = (long)BitOps.UnpackBits(ReadBits(bitsPerValue), bitsPerValue);
            return values;
        }
        public byte[] ReadPackedBytes(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            byte[] values = new byte[count];
            for (int i = 0; i < count; i++)
                values[i] = (byte)ReadBits(bitsPerValue);
            return values;
        }
        public ushort[] ReadPackedWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            ushort[] values = new ushort[count];
            for (int i = 0; i < count; i++)
                values[i] = (ushort)ReadBits(bitsPerValue);
            return values;
        }
        public uint[] ReadPackedDWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            uint[] values = new uint[count];
            for (int i = 0; i < count; i++)
                values[i] = (uint)ReadBits(bitsPerValue);
            return values;
        }
        public ulong[] ReadPackedQWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bitsPerValue = (byte)(ReadByte(headerBits) + sizeAdjust);
            ulong[] values = new ulong[count];
            for (int i = 0; i < count; i++)
                values[i] = ReadBits(bitsPerValue);
            return values;
        }   

        public void ClearCharacterIDs()
        {
           _characterReferences.Clear();
        }

        /// <summary>
        /// Logs the Stream position taken before the 16-bit ID, appending to that ID's list so
        /// repeated IDs keep every position.
        /// </summary>
        public ushort ReadCharacterID()
        {          
            IDictionary refs = _characterReferences;
            long position = Stream.Position;
            ushort id = ReadWord();

            if(refs[id] == null)
            {
                refs[id] = new ArrayList();
            }
            ((ArrayList)refs[id]).Add(position);

            return id;
        }

        /// <summary>
        /// Keys come from a Hashtable, so their order is unspecified.
        /// </summary>
        public ushort[] GetIDsRead()
        {
            Hashtable refs = _characterReferences;
            ushort[] result = new ushort[refs.Keys.Count];
            refs.Keys.CopyTo(result,0);
            return result;
        }

        public void RegisterIDPosition(ushort id, long position)
        {
            IDictionary refs = _characterReferences;

            if (refs[id] == null)
            {
                refs[id] = new ArrayList();
            }
            ((ArrayList)refs[id]).Add(position);
        }

        /// <summary>
        /// An unknown ID gets an empty list, so it then also appears in GetIDsRead.
        /// </summary>
        public long[] GetIDPositions(ushort id)
        {
            IDictionary refs = _characterReferences;

            if (refs[id] == null)
            {
                refs[id] = new ArrayList();
            }

            return (long[])((ArrayList)refs[id]).ToArray(typeof(long));
        }


        public IDictionary Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Copies every entry into the other reader's context, overwriting equal keys; a key that
        /// is not a string throws InvalidCastException.
        /// </summary>
        public void CopyContext(BitStreamReader to)
        {
           foreach(string key in _context.Keys)
            {
                to.Context[key] = _context[key];
            }
        }

        public Stream Stream 
        {
            get
            {
                return stream;
            }
        }
	}


    [Serializable]
    public sealed class BitStreamReaderException : Exception
    {
        public BitStreamReaderException()
        {
        }

        public BitStreamReaderException(string message) : base(message)
        {

        }

        public BitStreamReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
