/*
 * Decodes the variable-length unsigned integers and length-prefixed UTF-8 strings of the ABC byte
 * format from a BitStreamReader. ReadString builds on ReadU30, and ASWriter produces the matching
 * encodings.
 */
using Zaldaren.IO;
using Zaldaren;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ASReader.
	/// </summary>
	public sealed class ASReader
	{
		/// <summary>
		/// Each byte adds its low seven bits, lowest group first, while a set high bit means
		/// another byte follows. For example, bytes 0xAC 0x02 give 44 + (2 &lt;&lt; 7) = 300.
		/// </summary>
		public static uint ReadU32( BitStreamReader reader )
		{
			uint value = reader.ReadByte();
			uint result = value;
			result &= 0x7f;
			if( value == 0 )
			{
				return 0;
			}
			int shift = 7;
			while( (value & 0x80) != 0 )
			{
				value = reader.ReadByte(); 
				result |= ( value & 0x7fu ) << shift; 
				shift += 7;
			}
			return result;
		}
		
		public static uint ReadU30( BitStreamReader reader )
		{
			uint value = reader.ReadByte();
			uint result = value;
			result &= 0x7f;
			if( value == 0 )
			{
				return 0;
			}
			int shift = 7;
			while( (value & 0x80) != 0 )
			{
				value = reader.ReadByte(); 
				result |= ( value & 0x7fu ) << shift; 
				shift += 7;
			}
			return result;
		}		
		
		public static string ReadString( BitStreamReader reader )
		{
			uint length = ReadU30( reader );
			var buffer = new byte[ length ];
			reader.ReadBytes( buffer, 0, (int)length );
			return System.Text.Encoding.UTF8.GetString( buffer );
		}						
	}
}
