/*
 * Reinterprets a byte array as 16-bit values by copying it into a new short array. Both static
 * methods end in the same Buffer.BlockCopy call.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
	/// <summary>
	/// Casts an array of bytes to an array of shorts.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=2)]
	class CastBuffer
	{
		[FieldOffset(0)]
		private byte[] byteBuffer;
		[FieldOffset(0)]
		private short[] shortBuffer;
		[FieldOffset(0)]
		private int[] intBuffer;

		public static short[] ByteToShortArray(byte[] buffer)
		{
			// An odd trailing byte is dropped. For example, 5 bytes give 2 shorts, and only 4
			// bytes are copied.
			var shorts = new short[buffer.Length / 2];
			Buffer.BlockCopy(buffer, 0, shorts, 0, shorts.Length * 2);
			return shorts;
		}
		public static short[] ByteToShortArray2(byte[] buffer)
		{
			CastBuffer cb = new CastBuffer();
			cb.byteBuffer = buffer;
			return ByteToShortArray(cb.byteBuffer);
		}
	}
}
