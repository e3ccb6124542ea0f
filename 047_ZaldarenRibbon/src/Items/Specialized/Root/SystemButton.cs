using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
	/// <summary>
	/// A window button (minimize, maximize/restore, close) of the ribbon's title bar or of an MDI
	/// child's menu strip.
	/// </summary>
	[ToolboxItem(false)]
	internal class SystemButton : GlyphButton
	{
		private bool systemHighlight = true;

		public SystemButton(GlyphType glyphType)
		{
			GlyphType = glyphType;
			Padding = new WidgetEdges(4, 2, 4, 2);
		}

		/// <summary>
		/// Whether the button is highlighted as a title bar button (true) or as a plain strip
		/// button (false).
		/// </summary>
		[DefaultValue(true)]
		public bool SystemHighlight
		{
			get { return systemHighlight; }
			set
			{
				systemHighlight = value;
				InvalidateDrawing();
			}
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			return new Size(systemHighlight ? 26 : 16, 16);
		}

		protected override void DrawBackground(RenderingContext context)
		{
			if (Enabled && (Hot || Pushed))
			{
				context.Renderer.DrawStandaloneHighlight(context, Bounds, 1.0, Pushed ? 1.0 : 0.0, Pushed ? DrawState.Pressed : DrawState.Hot);
			}
		}
	}
}
