using System;
using System.Collections;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphLineStyleCollection.
	/// </summary>
	public sealed class MorphLineStyleCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
	{
		/// <summary>
		/// Adds the specified style.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <returns></returns>
		public int Add(MorphLineStyle style)
		{
			return this.List.Add(style);
		}

		/// <summary>
		/// Inserts the specified i.
		/// </summary>
		/// <param name="i">The i.</param>
		/// <param name="value">The value.</param>
		public void Insert(int i, MorphLineStyle value)
		{
			this.List.Insert(i, value);
		}

		/// <summary>
		/// Removes the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		public void Remove(MorphLineStyle value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the <see cref="Zaldaren.SwfSource.Tags.Morphs.MorphLineStyle"/> at the specified i.
		/// </summary>
		public MorphLineStyle this[int i]
		{
			get{return (MorphLineStyle)List[i];}
			set{List[i] = value;}
		}

		
		public int IndexOf(MorphLineStyle s)
		{
			return List.IndexOf(s);
		}

		#region IBitStreamWriteable Members

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void Write(BitStreamWriter writer)
		{
			// Same count encoding as the fill styles: one byte below 255, else 0xFF and a 16-bit
			// count.
			if(List.Count < 0xFF)
				writer.Write((byte)List.Count);
			else
			{
				writer.Write((byte)(0xFF));
				writer.Write((ushort)List.Count);
			}

			foreach(MorphLineStyle style in List)
				writer.Write((IBitStreamWriteable)style);
		}

		#endregion

		#region IBitStreamReadable Members

		/// <summary>
		/// Reads the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void Read(BitStreamReader stream)
		{
			// A leading 0xFF means the count follows as a 16-bit word.
			int count = (ushort)stream.ReadByte();
			if(count == 0xFF)
				count = (ushort)stream.ReadWord();

			for(int loop = 0; loop < count; ++loop)
			{
				MorphLineStyle style = new MorphLineStyle();
				stream.Read(style);
				List.Add(style);
			}
		}
		#endregion
	}
}
