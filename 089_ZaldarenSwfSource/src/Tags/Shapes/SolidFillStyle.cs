/*
 * A single-color fill, whose color format depends on which tag is current in the stream context.
 */
namespace Zaldaren.SwfSource.Tags.Shapes
{
	/// <summary>
	/// Summary description for SolidFillStyle.
	/// </summary>
	public sealed class SolidFillStyle : FillStyle
	{
		public SolidFillStyle()
		{
		}

		public SolidFillStyle(System.Drawing.Color c)
		{
			_color = c;
		}

		private System.Drawing.Color _color;

		public System.Drawing.Color Color
		{
			get{return _color;}
			set{_color = value;}
		}


		#region IBitStreamWriteable Members

		public override void Write(BitStreamWriter writer)
		{
			// we always write the solid fill type as 0
			writer.Write((byte)0);
			// The flag is true only when the context tag is a DefineShape3, so the reader needs
			// the same context tag. Read starts at the color, so the caller must already have
			// consumed the type byte.
			SwfUtility.Write(writer, _color, (writer.Context["tag"] is DefineShape3));
		}

		public override void Read(BitStreamReader reader)
		{
			_color = SwfUtility.ReadColor(reader, (reader.Context["tag"] is DefineShape3));
		}

		#endregion
		
	}
}
