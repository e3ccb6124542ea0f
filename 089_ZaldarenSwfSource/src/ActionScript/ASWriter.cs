/*
 * Encodes integers, doubles, strings and file contents in the ABC byte layout that ASReader
 * decodes. Strings and files share one form: a U30 byte count followed by UTF-8 bytes.
 */
using System;
using Zaldaren.IO;
using Zaldaren;
using System.IO;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ASWriter.
	/// </summary>
	public static class ASWriter
	{
		/// <summary>
		/// Emits seven bits per byte, low bits first, and sets the high bit on every byte but the
		/// last, so 300 becomes 0xAC then 0x02. Zero needs its own branch because the loop writes
		/// nothing for it.
		/// </summary>
		public static void WriteU32( BitStreamWriter writer, uint value )
		{
			uint val = value;
			if( val == 0 )
			{
				// exlude writing multiple zeroes
				writer.Write((byte)0); // write our zero
				return;
			}

			while( val != 0 )
			{		
				if( val > 127 )
				{
					writer.Write( (byte)((val & 0x7f) | 0x80) );
				}
				else
				{
					writer.Write( (byte)(val & 0x7f) );
				}
				val >>= 7;
			}
		}
		
		public static void WriteU30( BitStreamWriter writer, uint value )
		{
			uint val = value;
			if( val == 0 )
			{
				// exlude writing multiple zeroes
				writer.Write((byte)0); // write our zero
				return;
			}

			while( val != 0 )
			{		
				if( val > 127 )
				{
					writer.Write( (byte)((val & 0x7f) | 0x80) );
				}
				else
				{
					writer.Write( (byte)(val & 0x7f) );
				}
				val >>= 7;
			}
		}

		public static void WriteDouble( BitStreamWriter writer, double d )
		{
			var data = BitConverter.GetBytes( d );
			foreach( var b in data )
			{
				writer.Write( b );
			}
		}
		
		public static void WriteString( BitStreamWriter writer, string s )
		{
			var data = System.Text.Encoding.UTF8.GetBytes( s );
			WriteU30( writer, (uint)data.Length );
			foreach( var b in data )
			{
				writer.Write( b );
			}
		}
		
		/// <summary>
		/// Re-encodes the file text as UTF-8 into a buffer first, because the U30 length must be
		/// written before any content byte. A read shorter than the 1,048,576-character buffer is
		/// taken as the end of the file.
		/// </summary>
		public static void WriteFile( BitStreamWriter writer, string fileName )
		{
			// We need to read unicode!
			
			using( var reader = File.OpenText( fileName ) )
			{
				using( var stream = new SparseMemoryStream() )
				{
					int nread = 0;
					char[] buffer = new char[ 1048576 ];
					while( ( nread = reader.Read( buffer, 0, buffer.Length ) ) > 0 )
					{
						var bytes = System.Text.Encoding.UTF8.GetBytes( buffer, 0, nread );
						((Stream)stream).Write( bytes, 0, bytes.Length );
						if( nread < buffer.Length )
						{ 
							break;
						}
					}

					((Stream)stream).Position = 0;
					WriteU30( writer, (uint)((Stream)stream).Length );
					writer.Write( (Stream)stream );
				}
			}
		}
	}
}
