using System;
using System.Collections;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphGradientRecordCollection.
	/// </summary>
	public sealed class MorphGradientRecordCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
	{
	
	
		/// <summary>
		/// Adds the specified record.
		/// </summary>
		/// <param name="record">The record.</param>
		/// <returns></returns>
		public int Add(MorphGradientRecord record)
		{
			// The count is written as a single byte, so Add refuses a 256th record; Insert does
			// not check the count.
			if(List.Count >= 0xFF)
				throw new OverflowException("Too many gradient records");

			int i = this.List.Add(record);
		
			return(i);
		}

		/// <summary>
		/// Inserts the specified i.
		/// </summary>
		/// <param name="i">The i.</param>
		/// <param name="value">The value.</param>
		public void Insert(int i, MorphGradientRecord value)
		{
			this.List.Insert(i, value);
		}

		/// <summary>
		/// Removes the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		public void Remove(MorphGradientRecord value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the <see cref="MorphGradientRecord"/> at the specified i.
		/// </summary>
		public MorphGradientRecord this[int i]
		{
			get{return (MorphGradientRecord)List[i];}
			set{List[i] = value;}
		}

		/// <summary>
		/// Indexes the of.
		/// </summary>
		/// <param name="r">The r.</param>
		/// <returns></returns>
		public int IndexOf(MorphGradientRecord r)
		{
			return List.IndexOf(r);
		}

		#region IBitStreamWriteable Members

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void Write(BitStreamWriter writer)
		{
			// The cast keeps only the low byte, which the limit in Add keeps within range.
			writer.Write((byte)this.List.Count);

			foreach(MorphGradientRecord record in List)
				writer.Write((IBitStreamWriteable)record);
		}

		#endregion

		#region IBitStreamReadable Members

		/// <summary>
		/// Reads the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void Read(BitStreamReader stream)
		{
			// The count is a single byte, so at most 255 records are read, with no extended form.
			int count = (ushort)stream.ReadByte();

			for(int loop = 0; loop < count; ++loop)
			{
				MorphGradientRecord record = new MorphGradientRecord();
				stream.Read(record);
				List.Add(record);
			}
		}

		#endregion
	}
}
