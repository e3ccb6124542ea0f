using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Fonts
{
	/// <summary>
	/// Holds a glyph shape, its advance in twips, and the code point it represents.
	/// </summary>
	public sealed class Glyph
	{
		private short _advance;
		private Shape _shape;
		private char _code;

		public short Advance
		{
			get { return _advance; }
			set { _advance = value; }
		}

		public Shape Shape
		{
			get { return _shape; }
			set { _shape = value; }
		}

		public char charCode
		{
			get { return _code; }
			set { _code = value; }
		}
	}
}
