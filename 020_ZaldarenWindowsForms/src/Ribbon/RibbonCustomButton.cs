/*
 * After the base button content is painted, raises Draw with the context, state and content
 * bounds, so handlers can paint over it.
 */
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon;

namespace Zaldaren.Windows.Forms.Ribbon
{
	public class RibbonCustomButton : RibbonButton
	{
		public event DrawEventHandler Draw;

		protected override void DrawContent(RenderingContext context, DrawState state)
		{
			base.DrawContent(context, state);

			Draw?.Invoke(this, new DrawEventArgs(context, state, ContentBounds));
		}

		public RibbonCustomButton(string text) : base(text)
		{
		}

		public RibbonCustomButton()
		{
		}
	}
}
