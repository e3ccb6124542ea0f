using System;
using System.IO;
using System.Collections;
using System.Text;


using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

using Zaldaren;
using Zaldaren.IO;


namespace Zaldaren.SwfSource
{
	#region BitStreamReader
	/// <summary>
	/// Encapsulating interface for reading bits, bytes and primitive types.
	/// </summary>
	public sealed class BitStreamReader
	{

        /// <summary>
        /// Initializes a new instance of the <see cref="BitStreamReader"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public BitStreamReader(Stream stream)
		{
			// The reader keeps bit state across calls, so nothing else should move the stream
			// position between bit reads. ReadByte treats any position change as a request to
			// realign.
			this.stream = stream;
		}

        /// <summary>
        /// Peeks at the next byte in the stream this object is reading..
        /// </summary>
        public byte Peek()
		{
			// A new byte is fetched only at a byte boundary. Mid-byte, the partly consumed byte is
			// returned and the stream does not move.
			if (bitOffset == 8 && !this._peaked)
			{
				pendingChar = (byte)stream.ReadByte();
				lastPosition = stream.Position;
			    // This flag makes the next ReadByte use the peeked byte instead of fetching
			    // another one.
			    this._peaked = true;
			}

			return pendingChar;
		}

        /// <summary>
        /// Reads the string.
        /// </summary>
        /// <returns></returns>
        public string ReadString()
        {
            return this.ReadString(true, 0);
        }

        /// <summary>
        /// Reads the specified object..
        /// </summary>
        /// <param name="o">The object..</param>
        public void Read(IBitStreamReadable o)
        {
            o.Read(this);
        }

        /// <summary>
        /// Reads a single bit.
        /// </summary>
        public bool ReadBit()
        {
            return this.ReadBits(1) == 1;
        }

		/// <summary>
		/// Reads a string from the reader.
		/// </summary>
		/// <param name="nullTerminate">Whether the string is null terminated.</param>
		/// <param name="length">The length of the string to read.</param>
		/// <returns></returns>
        public string ReadString(bool nullTerminate, int length)
        {
            if (nullTerminate)
            {
                // Null-terminated strings are measured first with one pass, then the stream is
                // rewound and read a second time in bulk.
                long pos = this._peaked ? this.stream.Position - 1 : this.stream.Position;
                try
                {
                    length = 0;
                    // The length count stops at the end of the stream even without a terminator,
                    // so an unterminated string runs to end of file.
                    while (this.ReadByte() != 0)
                    {
                        length += 1;
                        if (stream.Position == stream.Length)
                            break;
                    }
                }
                finally
                {
                    // Rewinding changes the position while the cached bit state is unchanged. The
                    // next ReadByte sees the position change and realigns itself.
                    this.stream.Position = pos;
                }
            }

            string s = string.Empty;

            if (length > 0)
            {
                byte[] chars = new byte[length];
                // This is a bulk read on the underlying stream, so it assumes the reader is
                // byte-aligned.
                stream.ReliableRead(chars, 0, chars.Length);
				s = Encoding.UTF8.GetString(chars, 0, chars.Length);
            }
            if (nullTerminate)
                stream.ReadByte();
            
            return s;
        }
        /// <summary>
        /// Aligns this instance.
        /// </summary>
        public void Align()
        {
            // Aligning drops whatever bits remain in the current byte. lastPosition is synced so
            // the next read does not treat the current position as a seek.
            if (bitOffset != 8)
            {
                bitOffset = 8;
                lastPosition = stream.Position;
            }
        }

        /// <summary>
        /// Closes this reader..
        /// </summary>
        public void Close()
        {
            stream.Close();
        }

        #region ReadByte
		/// <summary>
		/// Reads a number of bits up to 8 bits.
		/// </summary>
        /// <param name="bitsToRead">The bits to read.</param>
		public byte ReadByte(uint bitsToRead)
		{
            // If the stream was moved by something outside this reader, the cached partial byte is
            // stale, so reading restarts at a byte boundary.
            if (lastPosition != stream.Position)
            {
                lastPosition = stream.Position;
                bitOffset = 8;
            }
			
			// A peeked byte is reused instead of being fetched again.
			if (bitOffset == 8 && !_peaked)
			{
				pendingChar = (byte)stream.ReadByte();
				lastPosition = stream.Position;
			}

		    if (bitsToRead > 0)
		        _peaked = false;

			byte ret;
			if (bitsToRead > 8)
				throw new OverflowException("Cannot read more than 8 bits");

			// A negative newOffset means the request spans into the next byte. For example,
			// reading 5 bits with 3 left in the current byte gives -2.
			int newOffset = (int)(bitOffset - bitsToRead);
			if (newOffset >= 0)
			{
				ret = (byte)BitOps.IsolateAndShiftBits(pendingChar, (uint)bitOffset - bitsToRead, bitsToRead);
				bitOffset -= (int)bitsToRead;
			}
			else
			{
				// The remaining low bits of the current byte are shifted up to make room for the
				// bits taken from the next byte.
				ret = (byte)(BitOps.IsolateAndShiftBits(pendingChar, 0, (uint)bitOffset) << -newOffset);

			    // An InflaterInputStream is excluded from the end check because its Length cannot
			    // serve here. For such a stream, the end shows only as ReadByte returning -1.
			    if (!(stream is InflaterInputStream) && stream.Position == stream.Length)
			        throw new BitStreamReaderException("End of stream reached");
				pendingChar = (byte)stream.ReadByte();
				lastPosition = stream.Position;
				bitOffset = 8 + newOffset;
				// The top -newOffset bits of the new byte fill the low end of the result.
				ret |= (byte)(pendingChar >> (8 + newOffset));
			}

			// A byte that has been used up is marked as a boundary, so the next read fetches a
			// fresh byte.
			if (bitOffset == 0)
				bitOffset = 8;

			return ret;
		}
		#endregion

		#region ReadBits

		/// <summary>
		/// Reads a number of bits up to 64.
		/// </summary>
        /// <param name="bitsToRead">The bits to read.</param>
		public ulong ReadBits(uint bitsToRead)
		{
			if (bitsToRead > 64)
                throw new OverflowException("Cannot read  more than 64 bits");

            // The buffer needs one byte per started group of 8 bits, so 13 bits use 2 bytes.
            byte[] buffer = new byte[(int)(bitsToRead >> 3) + ((bitsToRead % 8 != 0) ? 1 : 0)];
			
			int arrPos = 0;
			int bitsRead = 0;
			while (bitsRead < bitsToRead)
			{
				uint nextBits = (uint)(bitsToRead - bitsRead);

				// The odd remainder is read first, so each later chunk is a whole byte. For 13
				// bits this reads 5 bits, then 8.
				if (nextBits % 8 != 0)
					nextBits = nextBits % 8;

				if (nextBits > 8)
					nextBits = 8;

				buffer[arrPos] = this.ReadByte(nextBits);
				bitsRead += (int)nextBits;
				arrPos++;
			}

            // The bits were read in order from most significant, which matches the big-endian
            // order that FromByteArray uses.
            return BitOps.FromByteArray(buffer);
		}

            #endregion

		
        /// <summary>
        /// Reads a byte.
        /// </summary>
        public byte ReadByte()
        {
            return ReadByte(8);
        }

        /// <summary>
        /// Reads the byte array.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        public void ReadBytes(byte[] buffer, int offset, int count)
        {
            // A bulk read skips the bit cache, so the reader must be at a byte boundary and hold
            // no peeked byte.
            if(bitOffset != 8)
                throw new InvalidOperationException("Only read a byte array when the stream is aligned to byte boundaries");
            if(_peaked)
                throw new InvalidOperationException("Only read a byte array when no bytes have been peeked");
            
            this.stream.ReliableRead(buffer, offset, count);
            this.lastPosition = stream.Position;
        }

        /// <summary>
        /// Reads a word.
        /// </summary>
        public ushort ReadWord()
        {
            // The file stores words little-endian. The first byte read goes to the low position
            // because FromByteArray treats index 0 as most significant.
            byte[] bytes = new byte[] { 0, ReadByte() };
            bytes[0] = ReadByte();
            return (ushort)BitOps.FromByteArray(bytes);
        }

        /// <summary>
        /// Reads a DWord.
        /// </summary>
        public uint ReadDWord()
        {
            // The order of reads into the array is what gives the little-endian result. Reordering
            // these statements would change the value returned.
            byte[] bytes = new byte[] { 0,0,0, ReadByte() };
            bytes[2] = ReadByte();
            bytes[1] = ReadByte();
            bytes[0] = ReadByte();
            return (uint)BitOps.FromByteArray(bytes);
        }

        /// <summary>
        /// Reads a QWord.
        /// </summary>
        public ulong ReadQWord()
        {
            // Little-endian: all 8 bytes are read, the first byte being the low byte.
            byte[] bytes = new byte[8];
            for (int i = 7; i >= 0; i--)
                bytes[i] = ReadByte();
            return BitOps.FromByteArray(bytes);
        }

        /// <summary>
        /// Reads a number of packed SByte values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public sbyte[] ReadPackedSBytes(uint headerBits, int sizeAdjust, int count)
        {
            // The header gives the field width, and sizeAdjust is added to it. The sum is
            // truncated to a byte, so a negative result wraps to a large width and ReadBits
            // throws.
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            sbyte[] bytes = new sbyte[count];
            for (int index = 0; index < count; index++)
            {
                // Each field is sign-extended from its own width before being narrowed to sbyte.
                bytes[index] = (sbyte)BitOps.UnpackBits(this.ReadBits(bits), bits);
            }

            return bytes;
        }

        /// <summary>
        /// Reads a number of packed SWord values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public short[] ReadPackedSWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            short[] words = new short[count];
            for (int index = 0; index < count; index++)
            {
                words[index] = (short)BitOps.UnpackBits(this.ReadBits(bits), bits);
            }

            return words;
        }

        /// <summary>
        /// Reads a number of packed SDWord values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public int[] ReadPackedSDWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            int[] dwords = new int[count];
            for (int index = 0; index < count; index++)
            {
                dwords[index] = (int)BitOps.UnpackBits(this.ReadBits(bits), bits);
            }

            return dwords;
        }


        /// <summary>
        /// Reads a number of packed SQWord values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public long[] ReadPackedSQWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            long[] qwords = new long[count];
            for (int index = 0; index < count; index++)
            {
                qwords[index] = (long)BitOps.UnpackBits(this.ReadBits(bits), bits);
            }

            return qwords;
        }


        /// <summary>
        /// Reads a number of packed byte values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public byte[] ReadPackedBytes(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            byte[] bytes = new byte[count];
            for (int index = 0; index < count; index++)
            {
                bytes[index] = (byte)this.ReadBits(bits);
            }

            return bytes;
        }

        /// <summary>
        /// Reads a number of packed Word values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public ushort[] ReadPackedWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            ushort[] words = new ushort[count];
            for (int index = 0; index < count; index++)
            {
                words[index] = (ushort)this.ReadBits(bits);
            }

            return words;
        }

        /// <summary>
        /// Reads a number of packed DWord values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public uint[] ReadPackedDWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            uint[] dwords = new uint[count];
            for (int index = 0; index < count; index++)
            {
                dwords[index] = (uint)this.ReadBits(bits);
            }

            return dwords;
        }

        /// <summary>
        /// Reads a number of packed QWord values.
        /// </summary>
        /// <param name="headerBits">The number of header bits.</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being read by.</param>
        /// <param name="count">The number of values to read.</param>
        public ulong[] ReadPackedQWords(uint headerBits, int sizeAdjust, int count)
        {
            byte bits = (byte)(this.ReadByte(headerBits) + sizeAdjust);
            ulong[] qwords = new ulong[count];
            for (int index = 0; index < count; index++)
            {
                qwords[index] = this.ReadBits(bits);
            }

            return qwords;
        }

        /// <summary>
        /// Clears the character references read so far.
        /// </summary>
        public void ClearCharacterIDs()
        {
            this._characterReferences.Clear();
        }


        /// <summary>
        /// Reads a character ID.
        /// </summary>
        /// <returns></returns>
        public ushort ReadCharacterID()
        {
            // The position is taken before the word is read, so it points at the id itself, where
            // a merge can later rewrite it.
            long position = this.Stream.Position;

			ushort characterID = ReadWord();

            // A Hashtable returns null for a missing key, so the first reference to an id creates
            // its list.
            if (_characterReferences[characterID] == null)
                _characterReferences[characterID] = new ArrayList();

            ((ArrayList)_characterReferences[characterID]).Add(position);
            return characterID;
        }

        /// <summary>
        /// Gets the ID's read.
        /// </summary>
        /// <returns></returns>
        public ushort[] GetIDsRead()
        {
            // The ids are the keys of a Hashtable, so they come back in no set order.
            ushort[] keys = new ushort[this._characterReferences.Keys.Count];
            this._characterReferences.Keys.CopyTo(keys, 0);
            return keys;
        }

        /// <summary>
        /// Registers a character position.
        /// </summary>
        /// <param name="id">The ID of the character being registered.</param>
        /// <param name="position">The position of the character being registered.</param>
        public void RegisterIDPosition(ushort id, long position)
        {
            if (_characterReferences[id] == null)
                _characterReferences[id] = new ArrayList();

            ((ArrayList)_characterReferences[id]).Add(position);
        }

        /// <summary>
        /// Gets the ID positions.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public long[] GetIDPositions(ushort id)
        {
            // Asking for an id that was never read also registers it, with an empty list, and
            // GetIDsRead will include it from then on.
            if (_characterReferences[id] == null)
                _characterReferences[id] = new ArrayList();

            return (long[])((ArrayList)_characterReferences[id]).ToArray(typeof(long));
        }
        
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public IDictionary Context
        {
            get { return this._context; }
        }


        /// <summary>
        /// Copies the context.
        /// </summary>
        /// <param name="to">To.</param>
        public void CopyContext(BitStreamReader to)
        {
            // Keys are cast to string, so a non-string key in the context throws here. Values are
            // copied by reference, and existing keys in the target are overwritten.
            foreach (string key in this._context.Keys)
            {
                to.Context[key] = _context[key];
            }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <value>The stream.</value>
        public Stream Stream
        {
            get { return this.stream; }
        }

		private Hashtable	_characterReferences =	new Hashtable();
		private IDictionary _context = new Hashtable();
		private Stream stream;
		
		private byte pendingChar = 0;
		/// <summary>
		/// A value of 8 means the reader is at a byte boundary, with no unread bits left in
		/// pendingChar.
		/// </summary>
		private int bitOffset = 8;
        /// <summary>
        /// Starting at -1 never equals a real position, so the first read always fetches a byte.
        /// </summary>
        private long lastPosition = -1;
	    private bool _peaked = false;
    }
	#endregion


    /// <summary>
    /// Application defined exception thrown if an error has occured while reading a BitStream.
    /// </summary>
    [Serializable]
    public sealed class BitStreamReaderException : Exception
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BitStreamReaderException"/> class.
        /// </summary>
        public BitStreamReaderException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitStreamReaderException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public BitStreamReaderException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitStreamReaderException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public BitStreamReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }

    }
}
