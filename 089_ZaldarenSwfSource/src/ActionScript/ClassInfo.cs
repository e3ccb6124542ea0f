/*
 * Serializes a class entry: the CInit method index as U30, then a U30 trait count and each trait.
 * Read consumes the same order, builds each trait with TraitsInfo.ReadFrom, and appends to Traits
 * rather than clearing it.
 */
using System;
using System.Collections.ObjectModel;
using Zaldaren.IO;
using Zaldaren;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// See Class parsing.txt in Action Script docs
	/// </summary>
	public sealed class ClassInfo : IBitStreamWriteable
	{
		private Collection<TraitsInfo> _traits = new Collection<TraitsInfo>();

		public uint CInit
		{
			get;set;
		}

		public Collection<TraitsInfo> Traits
		{
			get
			{
				return _traits;
			}
		}

		#region IBitStreamWriteable Members

		public void Write(BitStreamWriter writer)
		{
			ASWriter.WriteU30( writer, CInit );
			ASWriter.WriteU30( writer, (uint)Traits.Count );
			foreach( var traitsInfo in Traits )
			{
				writer.Write( traitsInfo );
			}
		}
		
		public void Read(BitStreamReader reader)
		{
			CInit = ASReader.ReadU30( reader );
			uint traitCount = ASReader.ReadU30( reader );
			for( uint t = 0; t < traitCount; t++ )
			{
				TraitsInfo ti = TraitsInfo.ReadFrom( reader );
				_traits.Add( ti );
			}
		}

		#endregion IBitStreamWriteable Members
	}
}
