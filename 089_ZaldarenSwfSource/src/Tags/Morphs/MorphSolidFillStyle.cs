using System.Drawing;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphSolidFillStyle.
	/// </summary>
	public sealed class MorphSolidFillStyle : MorphFillStyle
	{
		public MorphSolidFillStyle()
		{
		}

		public MorphSolidFillStyle(Color c1, Color c2)
		{
			_startColor = c1;
			_endColor = c2;
		}

		
		private Color _startColor;
		/// <summary>
		/// Gets or sets the color of the start.
		/// </summary>
		/// <value>
		/// The color of the start.
		/// </value>
		public Color StartColor
		{
			get{return _startColor;}
			set{_startColor = value;}
		}

		private Color _endColor;

		/// <summary>
		/// Gets or sets the color of the end.
		/// </summary>
		/// <value>
		/// The color of the end.
		/// </value>
		public Color EndColor
		{
			get{return _endColor;}
			set{_endColor = value;}
		}


		#region IBitStreamWriteable Members

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public override void Write(BitStreamWriter writer)
		{
			// always write the solid fill code
			writer.Write((byte)0);
			// Both colours carry alpha, so a solid morph fill takes one type byte and eight colour
			// bytes.
			SwfUtility.Write(writer, _startColor, true);
			SwfUtility.Write(writer, _endColor, true);
		}

		#region IBitStreamReadable Members

		/// <summary>
		/// Reads the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void Read(BitStreamReader reader)
		{
			_startColor = SwfUtility.ReadColor(reader, true);
			_endColor = SwfUtility.ReadColor(reader, true);
		}
		#endregion
		#endregion
	}
}
