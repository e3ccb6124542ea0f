using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon.Items.Specialized
{
	/// <summary>
	/// Popup that is used when in a reduced ribbon state.
	/// </summary>
	class RibbonPopup
		: Popup
	{
		#region Fields

		private Rectangle fixedBounds;
		private Color contextualColor;

		#endregion

		#region Constructor

		/// <summary>
		/// Initialises a new instance of the <see cref="RibbonPopup"/> class.
		/// </summary>
		public RibbonPopup(Color contextualColor)
		{
			this.contextualColor = contextualColor;
			LayoutDirection = LayoutDirection.Horizontal;
		}

		/// <summary>
		/// Initialises a new instance of the <see cref="RibbonPopup"/> class.
		/// </summary>
		public RibbonPopup(Color contextualColor, Rectangle fixedBounds)
			: this(contextualColor)
		{
			this.fixedBounds = fixedBounds;
		}

		#endregion

		#region Overrides

		internal override FloatingHostControl CreateFloatingHostControl(Form ownerForm, PopupJustificationType justificationType, Rectangle justifyBounds, Rectangle constrainBounds)
		{
			FloatingHostControl retVal = base.CreateFloatingHostControl(ownerForm, justificationType, justifyBounds, constrainBounds);
			// The fixed bounds override the usual justification, so the popup appears exactly
			// where the tab strip computed it.
			retVal.FixedBounds = this.fixedBounds;
			return retVal;
		}

		protected override void DrawBackground(RenderingContext context)
		{
			context.Renderer.DrawRibbonTabBackground(context.Graphics, Bounds, 0, 0, contextualColor);
		}

		protected override WidgetEdges DefaultPadding
		{
			get { return new WidgetEdges(2, 2, 2, 2); }
		}

		#endregion
	}
}
