using System;
using System.Drawing;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>
	/// Style for the drawing of shadow behind the text.
	/// Provides control over the offset and the color of the shadow.
	/// </summary>

	[Serializable]
	public sealed class ShadowStyle : ShadowStyleBase
	{
		/// <summary>
		/// Both values are mutable after construction through the setters.
		/// </summary>
		public ShadowStyle(SizeF offset, Color color)
		{
			Offset = offset;
			Color = color;
		}

		public override SizeF Offset { get; set; }

		public override Color Color { get; set; }
	}
}
