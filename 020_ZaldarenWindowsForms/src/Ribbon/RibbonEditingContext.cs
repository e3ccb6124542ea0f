/*
 * Sealed wrapper that passes each of its constructors straight to EditingContext without changes.
 */
using System.Drawing;
using Zaldaren.Ribbon;

namespace Zaldaren.Windows.Forms.Ribbon
{
	public sealed class RibbonEditingContext : EditingContext
	{
		public RibbonEditingContext(string text, string reference, Color color) : base(text, reference, color)
		{
		}

		public RibbonEditingContext(string text) : base(text)
		{
		}

		public RibbonEditingContext()
		{
		}
	}
}
