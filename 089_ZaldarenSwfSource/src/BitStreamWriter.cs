using System;
using System.Collections;
using System.IO;
using Zaldaren.IO;
using System.Text;

namespace Zaldaren.SwfSource
{
	#region BitStreamWriter
	/// <summary>
	/// Encapsulating interface for writing bits, bytes and primitive types.
	/// </summary>
	public sealed class BitStreamWriter
	{
		#region fields

        /// <summary>
        /// Gets the context.
        /// </summary>
        public IDictionary Context { get; } =
            new Hashtable();

	    /// <summary>
		/// Gets the stream.
		/// </summary>
		/// <value>The stream.</value>
        public Stream Stream { get; }

		/// <summary>
		/// Bits build up from the high end of this byte. It is written only when full, or when
		/// Flush pads the rest with zeros.
		/// </summary>
		private byte pendingChar = 0;
		private int bitOffset = 8;
		#endregion
		#region methods

        /// <summary>
        /// Initializes a new instance of the <see cref="BitStreamWriter"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public BitStreamWriter(Stream stream)
        {
            this.Stream = stream;
        }

        /// <summary>
        /// Writes a string.
        /// </summary>
        /// <param name="s">The string.</param>
        public void Write(string s)
        {
            this.Write(s, true);
        }

        /// <summary>
        /// Writes the specified object.
        /// </summary>
        /// <param name="o">The object.</param>
        public void Write(IBitStreamWriteable o)
        {
            o.Write(this);
        }

        /// <summary>
        /// Writes the specified bit.
        /// </summary>
        /// <param name="bit">if set to <c>true</c> [bit].</param>
        public void Write(bool bit)
        {
            this.WriteBits((byte)(bit ? 1 : 0), 1);
        }
        
        /// <summary>
        /// Writes a string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="nullTerminate">if set to <c>true</c> [null terminate].</param>
        public void Write(string s, bool nullTerminate)
        {
            byte[] chars = Encoding.UTF8.GetBytes(s);
            // Each byte goes through the bit writer, so a string can start at a position that is
            // not byte-aligned.
            foreach (byte c in chars)
            {
                this.Write(c);
            }
            if (nullTerminate)
                this.Write((byte)0);
        }
        
        /// <summary>
		/// Writes a number of bits, up to 32.
		/// </summary>
		/// <param name="bits">The bits.</param>
		/// <param name="bitsToWrite">The bits to write.</param>
		public void WriteBits(uint bits, uint bitsToWrite)
		{
			if (bitsToWrite > 32)
                throw new OverflowException("Cannot write more than 32 bits");
			this.WriteBits((ulong)bits, bitsToWrite);
		}

		/// <summary>
		/// Aligns this instance.
		/// </summary>
		public void Align()
		{
			Flush();
		}

		/// <summary>
		/// Flushes this instance.
		/// </summary>
		public void Flush()
		{
			// A partly filled byte is written with its unused low bits zeroed. Calling Flush at a
			// byte boundary writes nothing.
			if(bitOffset != 8)
				Stream.WriteByte(pendingChar);

			bitOffset = 8;
			pendingChar = 0;
		}

		/// <summary>
		/// Closes this writer.
		/// </summary>
		public void Close()
		{
			Flush();
			Stream.Close();
		}

        /// <summary>
        /// Writes a stream to this stream using the inputted stream as a source.
        /// </summary>
        /// <param name="sourceStream">The stream.</param>
        public void Write(Stream sourceStream)
        {
            // ScratchBytes is both the read buffer and the output buffer. It is overwritten in
            // place with the realigned bytes.
            byte[] bytes = ScratchFile.ScratchBytes;

			int read;
            while ((read = sourceStream.Read(bytes, 0, bytes.Length)) > 0)
            {
                for (int i = 0; i < read; i++)
                {  
                    byte xByte = bytes[i];
                    // diff is the number of bits already pending. When it is 0 the source byte
                    // passes through unchanged; otherwise its high bits fill the pending byte and
                    // its low bits carry over.
                    int diff = (8 - bitOffset);
                    if (diff >= 0)
					{
                        pendingChar |= (byte)((xByte) >> diff);
					}
                    else if (diff < 0)
					{
                        pendingChar |= (byte)((xByte) << -diff);
					}
          
                    if (diff == 0)
                    {
                        bytes[i] = pendingChar;
                        pendingChar = 0;
                        bitOffset = 8;
                    }
                    else if (diff > 0)
                    {
                        bytes[i] = pendingChar;
                        pendingChar = (byte)BitOps.IsolateBits(xByte, 0, (uint)diff);
                        int shift = 8 - diff;
                        pendingChar = (byte)(pendingChar << shift);
                        bitOffset = shift;
                    }
                    else
                    {
                        bitOffset -= 8;
                    }
                }
                Stream.Write(bytes, 0, read);
                // Reading continues until the source returns no bytes. Any carried bits stay pending
                // until the next write or Flush.
            }
        }



		/// <summary>
		/// Writes a number of bits up to 8 bits.
		/// </summary>
		/// <param name="bits">The bits to write.</param>
		/// <param name="bitsToWrite">The bits to write.</param>
		public void WriteBits(byte bits, uint bitsToWrite)
		{
			if (bitsToWrite > 8)
                throw new OverflowException("Cannot write more than 8 bits");

			byte newBits = (byte)BitOps.IsolateAndShiftBits(bits, 0, bitsToWrite);

			// diff is the number of input bits that do not fit in the current byte. If it is
			// positive, the pending byte is finished and the rest carries into a new byte.
			int diff = (int)bitsToWrite - bitOffset;
			if (diff >= 0)
			{
				pendingChar |= (byte)((newBits) >> diff);
			}
			else if (diff < 0)
			{
				pendingChar |= (byte)((newBits) << -diff);
			}
          
			if (diff == 0)
			{
				Stream.WriteByte(pendingChar);
				pendingChar = 0;
				bitOffset = 8;
			}
			else if (diff > 0)
			{
				Stream.WriteByte(pendingChar);
				// The low diff bits carry over, placed at the top of the new pending byte. For
				// example, 5 bits written with 3 free leaves 2 bits starting a new byte.
				pendingChar = (byte)BitOps.IsolateBits(bits, 0, (uint)diff);
				int shift = 8 - diff;
				pendingChar = (byte)(pendingChar << shift);
				bitOffset = shift;
			}
			else
			{
				bitOffset -= (int)bitsToWrite;
			}
		}

		/// <summary>
		/// Writes a number of bits up to 64 bits.
		/// </summary>
        /// <param name="bits">The bits to write.</param>
        /// <param name="bitsToWrite">The bits to write.</param>
		public void WriteBits(ulong bits, uint bitsToWrite)
		{
			if (bitsToWrite > 64)
                throw new OverflowException("Cannot write more than 64 bits");

			// Bytes are produced little-endian, then written from the highest index down, so the
			// field goes out most significant bits first.
			byte[] inputBytes = BitOps.ToByteArray(BitOps.IsolateBits(bits, 0, bitsToWrite));

			for (int index = inputBytes.Length - 1; index >= 0; index--)
			{
				// Each byte is written only if the field reaches it, and the top byte carries just
				// the remaining bits. For 13 bits, index 1 writes 5 bits and index 0 writes 8.
				int bitsLeft = (int)bitsToWrite - index * 8;
				if (bitsLeft > 0)
				{
					uint requiredBits = (uint)Math.Min(8, bitsLeft);
                    this.WriteBits(inputBytes[index], requiredBits);
				}
			}
		}

        /// <summary>
        /// Writes a byte.
        /// </summary>
        public void Write(byte value)
        {
            this.WriteBits(value, 8);
        }

        /// <summary>
        /// Writes a word
        /// </summary>
        public void Write(ushort value)
        {
            byte[] bytes = BitOps.ToByteArray(value);
            foreach (byte b in bytes)
            {
                this.Write(b);
            }
        }

        /// <summary>
        /// Writes a DWord.
        /// </summary>
         public void Write(uint value)
         {
             byte[] bytes = BitOps.ToByteArray(value);
             foreach (byte b in bytes)
             {
                 this.Write(b);
             }
         }

        /// <summary>
        /// Writes a QWord.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(ulong value)
        {
            byte[] bytes = BitOps.ToByteArray(value);
            foreach (byte b in bytes)
            {
                this.Write(b);
            }
        }

        // packs a double into a 16-bit float
        // no support for +/-oo or NaN 
        // negative zero packed as positive zero
        private static int GetPackedDouble( double value ) {
            // shortcut for zero
            int f16bit = 0;
            // Values smaller than Epsilon are treated as zero, which also maps -0 to +0.
            if( Math.Abs( value ) < Double.Epsilon ) return f16bit;

            // convert input to IEEE754 integer representation, keeping the high 32 bits
            int f64bit = (int) ( BitConverter.DoubleToInt64Bits( value ) >> 32 );

            // keep sign and mantissa and replace the exponent, so the fraction lies in [0.5, 1)
            double f64frac = BitConverter.Int64BitsToDouble( ( ( 0x800FFFFFL & f64bit ) | 0x3FE00000L ) << 32 );

            // extract exponent, remove the bias that double has and offset it into the 5 bit range;
            // the exponent is that of the value as 1.m, one less than that of the fraction
            int f16exp = ( ( f64bit & 0x7FF00000 ) >>  20 ) - 1023 + 16;
            // A value whose exponent is outside the 5-bit range, too large or too small, is
            // written as zero and no error is raised.
            if( f16exp < 0 || f16exp > 0x1F ) return f16bit; // values out of range are packed as zero

            // pack sign segment
            if( f64frac >= 0 ) f16bit = 0; else {
                f64frac = f64frac * -1;
                f16bit = ( 1 << 15 );
            }

            // pack exponent segment
            f16bit |= ( f16exp << 10 );

            // pack mantissa segment
            const int scale = 1 << 10;
            // The fraction in [0.5, 1) times 2048 lands in [1024, 2048). The leading 1 bit is
            // masked off, leaving the 10 mantissa bits.
            f16bit |=  (int) ( f64frac * scale * 2 ) & ( scale - 1 );

            return f16bit;
        }

		/// <summary>
		/// Writes a 16-bit float.
		/// </summary>
		/// <param name="value">The value.</param>
        public void WriteFloat16( double value )
        {
            int packed = GetPackedDouble( value );

            // write the packed value little endian
            Stream.WriteByte( (byte)(( packed        ) & 0xFF ) );
            // Bytes go straight to the stream, past the bit buffer, so the writer should be
            // aligned before this call.
            Stream.WriteByte( (byte)(( packed >> 8   ) & 0xFF ) );
        }

		/// <summary>
		/// Writes named bits.
		/// </summary>
        /// <param name="values">The values.</param>
        /// <param name="headerBits">The number of header bits..</param>
        /// <param name="sizeAdjust">A value to adjust the size of the ints being written by.</param>
		public void WritePackedBits(int[] values, uint headerBits, int sizeAdjust)
		{
			uint max = 1;
			foreach (int value in values)
			{
				// GetUsedBits already reserves a sign bit, so this extra bit makes each field one
				// wider than that count. For example, 5 is written in 5 bits.
				uint req = BitOps.GetUsedBits(value) + 1;
				if (req > max)
					max = req;
			}
			// The header stores the width plus sizeAdjust. It must fit in headerBits, so a 4-bit
			// header allows at most 15.
			WriteBits((uint)(max + sizeAdjust), headerBits);
			foreach (int value in values)
			{
				// PackBits keeps the two's complement pattern and WriteBits keeps only the low max
				// bits, so negative values come out sign-correct within the field.
				WriteBits(BitOps.PackBits(value), max);
			}
		}

        /// <summary>
        /// Writes named bits.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="headerBits">The number of header bits..</param>
        public void WritePackedBits(int[] values, uint headerBits)
        {
            WritePackedBits(values, headerBits, 0);
        }

	    #endregion


        /// <summary>
        /// Copies the context.
        /// </summary>
        /// <param name="s">The s.</param>
        public void CopyContext(BitStreamWriter s)
        {
            foreach (string key in this.Context.Keys)
            {
                // Add throws if the target already has the key, which differs from the overwrite
                // behaviour in BitStreamReader.CopyContext.
                s.Context.Add(key, this.Context[key]);
            }
        }
    }
	#endregion
}
