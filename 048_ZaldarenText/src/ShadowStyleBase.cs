using System;
using System.Drawing;
using System.Globalization;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>
	/// Style for the drawing of shadow behind the text.
	/// Provides control over the offset and the color of the shadow.
	/// </summary>
	[Serializable]
	public abstract class ShadowStyleBase : IShadowStyle, IEquatable<IShadowStyle>
	{
		public abstract SizeF Offset { get; set; }
		public abstract Color Color { get; set; }

		public bool Equals(IShadowStyle other)
		{
			if(other == null)
				return false;

			// Any two styles with zero alpha are equal whatever their offsets or other colour
			// channels.
			if(this.IsNone())
				return other.IsNone();

			return Offset.Equals(other.Offset) && Color.Equals(other.Color);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IShadowStyle);
		}

		public override int GetHashCode()
		{
			// All "none" styles are equal whatever their offset or colour, so they share one hash.
			if(this.IsNone())
				return 0;

			return Offset.GetHashCode() * 397 ^ Color.GetHashCode();
		}

		public static bool operator ==(ShadowStyleBase left, ShadowStyleBase right)
		{
			// Uses object.Equals, so null on both sides is equal and null on one side is not.
			return Equals(left, right);
		}

		public static bool operator !=(ShadowStyleBase left, ShadowStyleBase right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			// Formatting follows the current culture, so the text differs between locales.
			return !this.IsNone() ? string.Format(CultureInfo.CurrentCulture,
				"Offset: {0}, Color: {1}", Offset, Color)
				: "None";
		}
	}
}
