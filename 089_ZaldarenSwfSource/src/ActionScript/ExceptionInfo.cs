/*
 * Holds five unsigned values and writes them as consecutive U30 numbers in declaration order:
 * From, To, Target, ExcType, VarName. Read consumes them in the same order, so the two methods
 * must change together.
 */
using Zaldaren.IO;
using Zaldaren;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ExceptionInfo.
	/// </summary>
	public sealed class ExceptionInfo : IBitStreamWriteable, IBitStreamReadable
	{
		public uint From
		{
			get; set;
		}
		
		public uint To
		{
			get; set;
		}
		
		public uint Target
		{
			get; set;
		}
		
		public uint ExcType
		{
			get; set;
		}
		
		public uint VarName
		{
			get; set;
		}

		#region IBitStreamWriteable Members

		/// <summary>
		/// No count or tag precedes the values, so the record's size depends only on how many bytes
		/// each U30 needs.
		/// </summary>
		public void Write( BitStreamWriter writer )
		{
			ASWriter.WriteU30( writer, From );
			ASWriter.WriteU30( writer, To );
			ASWriter.WriteU30( writer, Target );
			ASWriter.WriteU30( writer, ExcType );
			ASWriter.WriteU30( writer, VarName );
		}
		
		public void Read( BitStreamReader reader )
		{
			From = ASReader.ReadU30( reader );
			To = ASReader.ReadU30( reader );
			Target = ASReader.ReadU30( reader );
			ExcType = ASReader.ReadU30( reader );
			VarName = ASReader.ReadU30( reader );
		}

		#endregion IBitStreamWriteable Members
	}
}
