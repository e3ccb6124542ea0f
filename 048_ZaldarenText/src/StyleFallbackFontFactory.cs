/*
 * Creates fonts through an inner factory. When the requested style is rejected with
 * ArgumentException, it retries each fallback style in order and returns the first font that
 * succeeds. The one-argument constructor tries Regular, then Bold, then Italic.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Text
{
	public class StyleFallbackFontFactory : IFontFactory
	{
		public StyleFallbackFontFactory(IFontFactory inner, IEnumerable<FontStyle> fallbackStyles)
		{
			this.inner = inner;
			this.fallbackStyles = fallbackStyles;
		}

		public StyleFallbackFontFactory(IFontFactory inner) : this(inner, new FontStyle[]
		{
			FontStyle.Regular,
			FontStyle.Bold,
			FontStyle.Italic
		})
		{
		}

		public Zaldaren.Drawing.Text.GdiFont Create(string familyName, float emSize, FontStyle style)
		{
			Zaldaren.Drawing.Text.GdiFont result;
			try
			{
				result = this.inner.Create(familyName, emSize, style);
			}
			catch (ArgumentException)
			{
				foreach (FontStyle style2 in this.fallbackStyles)
				{
					try
					{
						return this.inner.Create(familyName, emSize, style2);
					}
					catch (ArgumentException)
					{
					}
				}
				// Rethrows the exception from the requested style, not one from a fallback
				// attempt.
				throw;
			}
			return result;
		}

		private readonly IFontFactory inner;

		private readonly IEnumerable<FontStyle> fallbackStyles;
	}
}
