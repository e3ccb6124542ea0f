using System.Drawing;
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphLineStyle.
	/// </summary>
	public sealed class MorphLineStyle : LineStyleBase, IBitStreamWriteable, IBitStreamReadable
	{
		public MorphLineStyle()
		{
		}

		/// <summary>
		/// Widths are 16-bit values for the start and end states of the morph.
		/// </summary>
		public MorphLineStyle(ushort widthStart, Color cStart, ushort widthEnd, Color cEnd)
		{
			_startWidth = widthStart;
			_startColor = cStart;
			_endWidth = widthEnd;
			_endColor = cEnd;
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


		private ushort _startWidth;

		/// <summary>
		/// Gets or sets the width of the start.
		/// </summary>
		/// <value>
		/// The width of the start.
		/// </value>
		public ushort StartWidth
		{
			get{return _startWidth;}
			set{_startWidth = value;}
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

		private ushort _endWidth;

		/// <summary>
		/// Gets or sets the width of the end.
		/// </summary>
		/// <value>
		/// The width of the end.
		/// </value>
		public ushort EndWidth
		{
			get{return _endWidth;}
			set{_endWidth = value;}
		}

		#region IBitStreamWriteable Members

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void Write(BitStreamWriter writer)
		{
			// Both widths come before both colours, and Read keeps the same order.
			writer.Write((ushort)_startWidth);
			writer.Write((ushort)_endWidth);
			// Colours are always written with alpha, four bytes each.
			SwfUtility.Write(writer, _startColor, true);
			SwfUtility.Write(writer, _endColor, true);
		}

		#endregion

		#region IBitStreamReadable Members

		/// <summary>
		/// Reads the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void Read(BitStreamReader reader)
		{
			_startWidth = reader.ReadWord();
			_endWidth = reader.ReadWord();
			
			_startColor = SwfUtility.ReadColor(reader, true);
			_endColor = SwfUtility.ReadColor(reader, true);
		}
		#endregion
	}
}
