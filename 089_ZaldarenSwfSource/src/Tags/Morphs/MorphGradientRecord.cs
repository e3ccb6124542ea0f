using System.Drawing;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphGradientRecord.
	/// </summary>
	public sealed class MorphGradientRecord : IBitStreamWriteable, IBitStreamReadable
	{
		public MorphGradientRecord()
		{
		}

		/// <summary>
		/// Ratios are bytes from 0 to 255 giving a stop's position along the gradient, one for the
		/// start state and one for the end.
		/// </summary>
		public MorphGradientRecord(byte ratioStart, Color colorStart,
			byte ratioEnd, Color colorEnd)
		{
			_ratioEnd = ratioEnd;
			_colorEnd = colorEnd;
			_ratioStart = ratioStart;
			_colorStart = colorStart;
		}

		private byte _ratioEnd;

		/// <summary>
		/// Gets or sets the ratio end.
		/// </summary>
		/// <value>
		/// The ratio end.
		/// </value>
		public byte RatioEnd
		{
			get{return _ratioEnd;}
			set{_ratioEnd = value;}
		}
		private Color _colorStart;
		
		/// <summary>
		/// Gets or sets the color start.
		/// </summary>
		/// <value>
		/// The color start.
		/// </value>
		public Color ColorStart
		{
			get{return _colorStart;}
			set{_colorStart = value;}
		}
		

		private byte _ratioStart;

		/// <summary>
		/// Gets or sets the ratio start.
		/// </summary>
		/// <value>
		/// The ratio start.
		/// </value>
		public byte RatioStart
		{
			get{return _ratioStart;}
			set{_ratioStart = value;}
		}

		private Color _colorEnd;

		/// <summary>
		/// Gets or sets the color end.
		/// </summary>
		/// <value>
		/// The color end.
		/// </value>
		public Color ColorEnd
		{
			get{return _colorEnd;}
			set{_colorEnd = value;}
		}

		#region IBitStreamWriteable Members

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void Write(BitStreamWriter writer)
		{
			// The layout is both ratios first and then both colours, not ratio and colour pairs.
			writer.Write(_ratioStart);
			writer.Write(_ratioEnd);
			// Morph colours always carry alpha, so each takes four bytes whatever the enclosing
			// tag.
			SwfUtility.Write(writer, _colorStart, true);
			SwfUtility.Write(writer, _colorEnd, true);
		}

		#endregion

		#region IBitStreamReadable Members

		/// <summary>
		/// Reads the specified stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		public void Read(BitStreamReader stream)
		{
			_ratioStart = (byte)stream.ReadByte();
			_ratioEnd = (byte)stream.ReadByte();
			_colorStart = new Color();
			_colorEnd = new Color();
			_colorStart = SwfUtility.ReadColor(stream, true);
			_colorEnd = SwfUtility.ReadColor(stream, true);
		}
		#endregion
	}
}
