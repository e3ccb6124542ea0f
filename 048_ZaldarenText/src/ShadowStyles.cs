using System.Drawing;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>
	/// Predefined styles.
	/// </summary>
	public static class ShadowStyles
	{
		/// <summary>
		/// Transparent has zero alpha, so this style reports IsNone.
		/// </summary>
		public static readonly IShadowStyle None = new ShadowStyle(SizeF.Empty, Color.Transparent);
		/// <summary>
		/// FromArgb with three values gives an opaque grey with alpha 255.
		/// </summary>
		public static readonly IShadowStyle Default = new ShadowStyle(new SizeF(0.8f, 0.8f), Color.FromArgb(150,150,150));
	}
}
