using System;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphFillStyleCollection.
	/// </summary>
	public sealed class MorphFillStyleCollection : System.Collections.CollectionBase, IBitStreamWriteable, IBitStreamReadable
	{
		/// <summary>
		/// Adds the specified style.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <returns></returns>
		public int Add(MorphFillStyle style)
		{
			return this.List.Add(style); 
		}

		/// <summary>
		/// Inserts the specified i.
		/// </summary>
		/// <param name="i">The i.</param>
		/// <param name="value">The value.</param>
		public void Insert(int i, MorphFillStyle value)
		{
			this.List.Insert(i, value);
		}

		/// <summary>
		/// Removes the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		public void Remove(MorphFillStyle value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// Gets or sets the <see cref="Zaldaren.SwfSource.Tags.Morphs.MorphFillStyle"/> at the specified i.
		/// </summary>
		public MorphFillStyle this[int i]
		{
			get{return (MorphFillStyle)List[i];}
			set{List[i] = value;}
		}


		#region IBitStreamWriteable Members

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void Write(BitStreamWriter writer)
		{
			// Counts below 255 take one byte; 255 or more take a 0xFF marker followed by a 16-bit
			// count, so 300 styles write FF then 300.
			if(List.Count < 0xFF)
				writer.Write((byte)List.Count);
			else
			{
				writer.Write ((byte)(0xFF));
				writer.Write((ushort)List.Count);
			}

			foreach(MorphFillStyle style in List)
				writer.Write((IBitStreamWriteable)style);
		}

		/// <summary>
		/// Indexes the of.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <returns></returns>
		public int IndexOf(FillStyle s)
		{
			return List.IndexOf(s);
		}
		#endregion

		#region IBitStreamReadable Members

		/// <summary>
		/// Reads the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void Read(BitStreamReader stream)
		{
			// A first byte of 0xFF means the real count follows as a word, mirroring Write.
			int count = (ushort)stream.ReadByte();
			if(count == 0xFF)
				count = (ushort)stream.ReadWord();

			for(int loop = 0; loop < count; ++loop)
			{
				MorphFillStyle style;
				// The type byte picks the class: 0 is solid, then gradient types, then bitmap
				// types, and any other value throws.
				byte type = (byte)stream.ReadByte();
				if(type == 0x00)
					style = new MorphSolidFillStyle();
				else if(System.Enum.IsDefined(typeof(GradientType), (int)type))
					style = new MorphGradientFillStyle((GradientType)type);
				else if(System.Enum.IsDefined(typeof(BitmapFillType), (int)type))
				{
					MorphBitmapFillStyle bitmapStyle = new MorphBitmapFillStyle();
					bitmapStyle.Type = (BitmapFillType)type;
					style = bitmapStyle;
				}
				else 
					throw new Exception("Unrecognized fill type");
	
				// The type byte is already consumed, so each style reads only its own body.
				stream.Read(style);

				List.Add(style);
			}
		}
		#endregion
	}
}
