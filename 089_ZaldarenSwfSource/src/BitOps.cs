using System;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

using Zaldaren;


namespace Zaldaren.SwfSource
{
	#region BitOps
	/// <summary>
	/// A class that includes common bit operations and manipulations
	/// </summary>
	public sealed class BitOps
	{

		/// <summary>
		/// Converts a float to it's integer representation in a fixed point floating point format
		/// </summary>
		/// <param name="f">The float to convert.</param>
		/// <returns></returns>
		/// <remarks>The first 8 bits are integer, the second 8 are fractional. Rounding is floor, not round.</remarks>
		public static short ToFixedBits16(float f)
		{
			// The integer part is floored, so for negative input the fraction stays non-negative:
			// -1.25 gives w = -2 and a fraction of 0.75.
			short w = (short)Math.Floor(f);
			// The fraction is scaled by 256 and truncated, so 1.5 packs to 0x0180 (1 << 8 | 128).
			short v = (short)((f - w) * 256);
			// An integer part outside the signed 8-bit range loses its high bits when shifted into
			// the 16-bit result.
			return (short)((w << 8) | v);
		}

		/// <summary>
		/// Converts a float to it's integer representation in a fixed point floating point format
		/// </summary>
		/// <param name="f">The float to convert.</param>
		/// <returns></returns>
		/// <remarks>The first 16 bits are integer, the second 16 are fractional. Rounding is floor, not round.</remarks>
		public static int ToFixedBits32(float f)
		{
			// The integer part is floored, so a negative value keeps a non-negative fraction in
			// the low 16 bits, which FromFixedBits adds back.
			int w = (int)Math.Floor(f);
			// The fraction is scaled by 65536, so 0.5 packs to 32768 and reads back
			// through FromFixedBits(int) as exactly 0.5.
			int v = (int)((f - w) * 65536);
			return (w << 16) | v;
		}

		#region PackBits
		/// <summary>
		/// Packs a signed integer.
		/// </summary>
		/// <param name="value">The 8-bit integer to pack.</param>
		/// <returns></returns>
		/// <remarks>Packing a signed integer makes it smaller for efficient storage and transport.</remarks>
		public static byte PackBits(sbyte value)
		{
			// The value is widened to long, so the sign bit is placed using the magnitude-based
			// width from GetUsedBits(long) and not the width of sbyte.
			return (byte)PackBits((long)value);
		}

		/// <summary>
		/// Packs a signed integer.
		/// </summary>
		/// <param name="value">The 16-bit integer to pack.</param>
		/// <returns></returns>
		/// <remarks>Packing a signed integer makes it smaller for efficient storage and transport.</remarks>
		public static ushort PackBits(short value)
		{
			return (ushort)PackBits((long)value);
		}

		/// <summary>
		/// Packs a signed integer.
		/// </summary>
		/// <param name="value">The 32-bit integer to pack.</param>
		/// <returns></returns>
		/// <remarks>Packing a signed integer makes it smaller for efficient storage and transport.</remarks>
		public static uint PackBits(int value)
		{
			return (uint)PackBits((long)value);
		}

		/// <summary>
		/// Packs a signed integer.
		/// </summary>
		/// <param name="value">The 64-bit integer to pack.</param>
		/// <returns></returns>
		/// <remarks>Packing a signed integer makes it smaller for efficient storage and transport.</remarks>
		public static ulong PackBits(long value)
		{
			// For a negative value this cast keeps the full two's complement pattern, so every bit
			// above the used width is already set.
			ulong ret = (ulong)value;

			// if the high order bit is set, we need to set the high order bit of the return value

			if (value < 0)
				ret |= (uint)(1 << ((int)GetUsedBits(value) - 1));

			return ret;
		}
		#endregion

		#region GetUsedBits
		/// <summary>
		/// Gets the number of bits that is actually being used by a signed integer.
		/// </summary>
		/// <param name="value">The 8-bit signed integer.</param>
		/// <returns></returns>
		/// <remarks>Unlike GetUsedBits for unsigned numbers, this function adds one additional bit to the size.</remarks>
		public static uint GetUsedBits(sbyte value)
		{
			return GetUsedBits((long)value);
		}

		/// <summary>
		/// Gets the number of bits that is actually being used by a signed integer.
		/// </summary>
		/// <param name="value">The 16-bit signed integer.</param>
		/// <returns></returns>
		/// <remarks>Unlike GetUsedBits for unsigned numbers, this function adds one additional bit to the size.</remarks>
		public static uint GetUsedBits(short value)
		{
			return GetUsedBits((long)value);
		}


		/// <summary>
		/// Gets the number of bits that is actually being used by a signed integer.
		/// </summary>
		/// <param name="value">The 32-bit signed integer.</param>
		/// <returns></returns>
		/// <remarks>Unlike GetUsedBits for unsigned numbers, this function adds one additional bit to the size.</remarks>
		public static uint GetUsedBits(int value)
		{
			return GetUsedBits((long)value);
		}
		
		/// <summary>
		/// Gets the number of bits that is actually being used by a signed integer.
		/// </summary>
		/// <param name="value">The 64-bit signed integer.</param>
		/// <returns></returns>
		/// <remarks>Unlike GetUsedBits for unsigned numbers, this function adds one additional bit to the size.</remarks>
		public static uint GetUsedBits(long value)
		{
			// Starting at 1 reserves the sign bit, so 0 needs 1 bit, 1 needs 2 and 5 needs 4.
			uint ret = 1;

			// Only the magnitude is counted, so -4 needs 4 bits, one more than a strict two's
			// complement minimum. long.MinValue stays negative when negated, so the loop does not
			// run and the result is 1.
			if (value < 0)
				value = -value;
			
			while (value > 0)
			{
				value >>= 1;
				ret++;
			}

			return ret;
		}

		/// <summary>
		/// Gets the number of bits that is actually being used by an unsigned number.
		/// </summary>
		/// <param name="value">The 8-bit unsigned integer.</param>
		/// <returns></returns>
		public static uint GetUsedBits(byte value)
		{
			return GetUsedBits((ulong)value);
		}

		/// <summary>
		/// Gets the number of bits that is actually being used by an unsigned number.
		/// </summary>
		/// <param name="value">The 16-bit unsigned integer.</param>
		/// <returns></returns>
		public static uint GetUsedBits(ushort value)
		{
			return GetUsedBits((ulong)value);
		}
		
		/// <summary>
		/// Gets the number of bits that is actually being used by an unsigned number.
		/// </summary>
		/// <param name="value">The 32-bit unsigned integer.</param>
		/// <returns></returns>
		public static uint GetUsedBits(uint value)
		{
			return GetUsedBits((ulong)value);
		}

		/// <summary>
		/// Gets the number of bits that is actually being used by an unsigned number.
		/// </summary>
		/// <param name="value">The 64-bit unsigned integer.</param>
		/// <returns></returns>
		public static uint GetUsedBits(ulong value)
		{
			// Only bits 63 down to 1 are tested, so 0 and 1 both return the floor of 1 applied at
			// the end.
			uint bitsUsed = 64;
			for (uint count = 63; count > 0; count--)
			{
				if (IsolateBits(value, count, 1) != 0)
					break;
				bitsUsed--;
			}
			// Zero still counts as one bit, because a packed field of width 0 could not hold it.
			return Math.Max(bitsUsed, (uint)1);
		}


		#endregion

		#region CreateBitMask
		/// <summary>
		/// Creates a mask of bits.
		/// </summary>
		/// <param name="bitStart">The index of the start point.</param>
		/// <param name="bitCount">The number of bits.</param>
		public static ulong CreateBitMask(uint bitStart, uint bitCount)
		{
			// for now, only support 64 bit masking
			
			if (bitStart > 64 || bitCount + bitStart > 64)
				throw new OverflowException("Cannot isolate more than 64 bits");

			// The mask covers the bits from bitStart through bitStart + bitCount - 1, so
			// CreateBitMask(4, 3) is 0x70.
			ulong ret = 0x0;
			
			// This check comes after the range check, so a start past 64 throws even when the
			// count is zero.
			if (bitCount == 0)
				return 0;

			for (uint count = 0; count < bitCount + bitStart; count++)
			{
				if (count >= bitStart)
				{
					ret |= ((ulong)1) << (int)count;
				}
			}

			return ret;
		}
		#endregion

		#region IsolateBits
        /// <summary>
        /// Isolates the bits.
        /// </summary>
        /// <param name="value">The value to isolate.</param>
        /// <param name="bitStart">The index of the bit to start.</param>
        /// <param name="bitCount">The number of bits to isolate.</param>
        /// <returns></returns>
        public static ulong IsolateBits(ulong value, uint bitStart, uint bitCount)
        {
            // The combined start and count must fit in 64 bits, so (60, 4) is accepted and (61, 4)
            // throws.
            if (bitStart > 64 || bitCount + bitStart > 64)
                throw new OverflowException("Cannot isolate more than 64 bits");

            return CreateBitMask(bitStart, bitCount) & value;
        }

        /// <summary>
        /// Isolates the bits and shifts them to the little end of the number.
        /// </summary>
        /// <param name="value">The value to isolate.</param>
        /// <param name="bitStart">The index of the bit to start.</param>
        /// <param name="bitCount">The number of bits to isolate.</param>
        public static ulong IsolateAndShiftBits(ulong value, uint bitStart, uint bitCount)
        {
            if (bitStart > 64 || bitCount + bitStart > 64)
                throw new OverflowException("Cannot isolate more than 64 bits");

            // For example, value 0xAB with start 4 and count 4 returns 0x0A.
            return (CreateBitMask(bitStart, bitCount) & value) >> (int)bitStart;
        }
        
        /// <summary>
        /// Converts a sixteen bit quantity to an array of bytes, little endian.
        /// </summary>
        /// <param name="value">The sixteen bit quantity.</param>
        public static byte[] ToByteArray(ushort value)
        {
            return new byte[] {(byte)IsolateAndShiftBits(value, 0, 8),
                                          (byte)IsolateAndShiftBits(value, 8, 8)};
        }

        /// <summary>
        /// Converts a thirty-two bit quantity to an array of bytes , little endian.
        /// </summary>
        /// <param name="value">The thirty-two bit quantity.</param>
        public static byte[] ToByteArray(uint value)
        {
            return new byte[] {(byte)IsolateAndShiftBits(value, 0, 8),
                                           (byte)IsolateAndShiftBits(value, 8, 8),
                                           (byte)IsolateAndShiftBits(value, 16, 8),
                                           (byte)IsolateAndShiftBits(value, 24, 8)};
        }

        /// <summary>
        /// Converts a sixty-four bit quantity to an array of bytes, little endian.
        /// </summary>
        /// <param name="value">The sixty-four bit quantity.</param>
        public static byte[] ToByteArray(ulong value)
        {
            return new byte[] {(byte)IsolateAndShiftBits(value, 0, 8),
                                          (byte)IsolateAndShiftBits(value, 8, 8),
                                          (byte)IsolateAndShiftBits(value, 16, 8),
                                          (byte)IsolateAndShiftBits(value, 24, 8),
                                          (byte)IsolateAndShiftBits(value, 32, 8),
                                          (byte)IsolateAndShiftBits(value, 40, 8),
                                          (byte)IsolateAndShiftBits(value, 48, 8),
                                          (byte)IsolateAndShiftBits(value, 56, 8)};

        }

        #endregion
        /// <summary>
        /// Converts a sixteen bit fixed point integer to the floating point value it represents.
        /// </summary>
        /// <param name="i">The sixteen bit integer.</param>
        /// <returns></returns>
        public static float FromFixedBits(short i)
        {
            // The arithmetic right shift keeps the sign of the integer byte, and the low byte is
            // read as a fraction over 256 to match ToFixedBits16.
            return (float)(i >> 8) + (float)((i & 0xFF)) / 256;
        }

        /// <summary>
        /// Converts a thirty-two bit fixed point integer to the floating point value it represents.
        /// </summary>
        /// <param name="i">The thirty-two bit integer.</param>
        /// <returns></returns>
        public static float FromFixedBits(int i)
        {
            // The arithmetic right shift keeps the sign of the integer half, and the low 16 bits
            // are read as a fraction over 65536 to match ToFixedBits32.
            return (float)(i >> 16) + (float)((i & 0xFFFF)) / 65536;
        }

        /// <summary>
        /// Unpacks a value.
        /// </summary>
        /// <param name="value">The value to unpack.</param>
        /// <param name="usedBits">The number of bits that are used to pack this value..</param>
        public static ulong UnpackBits(ulong value, uint usedBits)
        {
            ulong ret = value;

            // if the high order bit is set mask out the rest of the bytes

            if ((value & (ulong)((long) 1 << ((int)usedBits - 1))) != 0)
                ret |= CreateBitMask(usedBits, 64 - usedBits);

            return ret;
        }

        /// <summary>
        /// Creates a 64 bit value from an array of bytes.
        /// </summary>
        /// <param name="array">Array of bytes to set on the resulting value.</param>
        public static ulong FromByteArray(byte[] array)
        {
            ulong value = 0;
            for (int arrayIndex = 0; arrayIndex < array.Length; arrayIndex++)
            {
                // The first array element becomes the most significant byte, so { 0x12, 0x34 }
                // gives 0x1234. Callers that read little-endian data fill the array in reverse for
                // this reason.
                value |= ((ulong)array[arrayIndex]) << 8 * (array.Length - 1 - arrayIndex);
            }
            return value;
        }
    }
	#endregion
}
