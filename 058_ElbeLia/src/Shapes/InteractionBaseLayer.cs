/*
 * Draws a green plus button with a "click to add" label beside interaction shapes, and makes
 * clicks on it add a new choice. Hit testing, drag edges and the shape's area are widened to cover
 * the button, using AddButtonLocation. The label's rectangle is only recorded while painting, in
 * clickToAddChoiceRect, and GetAddButtonHover reads it later. So the label only answers to the
 * mouse after at least one paint. A click that lands on the button adds a choice and moves
 * selection and inline editing to the new shape.
 */
namespace ElbeLia.Shapes;

using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Metro;
using System;
using Drawing2D = System.Drawing.Drawing2D;
using Resources = Properties.CaptureResources.Resources;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public class InteractionBaseLayer : DragDropPanelLayer {

	private readonly string clickaddchoicestring = Resources.ClickToAddAChoice;
	private SizeF laststringsize = SizeF.Empty;
	/// <summary>
	/// Holds the label area from the last PaintAddButton call. While it is still empty, only
	/// AddButtonLocation counts as hovering.
	/// </summary>
	private RectangleF clickToAddChoiceRect = RectangleF.Empty;
	private readonly int addbuttonleftmargin = 5;

	public InteractionBaseLayer(Layers layers, IShape shape)
		: base(layers, shape) {
	}

	/// <summary>
	/// Draws a 14x14 button at AddButtonPoint, with the label 5 units to its right, centred on the
	/// button and moved down 2. Example: point (10,20) and text height 12 give x = 24+5 = 29 and y
	/// = 20+7-6+2 = 23.
	/// </summary>
	private void PaintAddButton(Graphics g) {
		if ((Shape as IInteractionBaseShape) is { ShowAddButton: true } interactionShape) {

			PointF point = interactionShape.AddButtonPoint;
			RectangleF rect = new RectangleF(point.X, point.Y, 14F, 14f);
			PaintPlusSign(g, Rectangle.Round(rect));
			Color color = Shape.ThemeColors.GetColor(ThemeColorType.Dark1, ((IShape)interactionShape).ColorScheme);
			using DeviceIndependentFont deviceFont = new(MetroTheme.Fontname, 10f, FontStyle.Regular, GraphicsUnit.Point, 1, null, true);
			laststringsize = g.MeasureString(clickaddchoicestring, deviceFont);
			float y = rect.Top + rect.Height / 2f - laststringsize.Height / 2f + 2f;
			float x = rect.Right + addbuttonleftmargin;
			clickToAddChoiceRect = new RectangleF(x, y, laststringsize.Width, laststringsize.Height);
			using SolidBrush brush = new(color);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			g.DrawString(clickaddchoicestring, deviceFont, brush, x, y);


		}
	}

	/// <summary>
	/// Fills a gradient circle, draws a faint white ring 1 unit inside it, then draws two 2-unit
	/// white bars. Example: for a 14x14 loc at (0,0), the ring is (1,1,12,12), the vertical bar is
	/// (6,3,2,8) and the horizontal bar is (3,6,8,2).
	/// </summary>
	private void PaintPlusSign(Graphics g, Rectangle loc) {
		g.InterpolationMode = Drawing2D.InterpolationMode.HighQualityBicubic;
		g.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;

		Color lightGreen = Color.FromArgb(73, 143, 62);
		Color darkGreen = Color.FromArgb(156, 213, 146);
		using (Drawing2D.LinearGradientBrush backgroundBrush =
			new(
				new Rectangle(loc.X, loc.Y, loc.Width, loc.Height),
				darkGreen,
				lightGreen,
				45f)) {
			g.FillEllipse(backgroundBrush, loc);
		}

		// Rectangle is a struct, so Inflate changes only this copy and not the caller's rectangle.
		loc.Inflate(-1, -1);
		using (SolidBrush plusBrush = new SolidBrush(Color.White)) {
			using (var p = new Pen(Color.FromArgb(150, Color.White), 1)) {
				g.DrawEllipse(p, loc);
			}

			int thickness = 2;
			Rectangle plusRect =
				new Rectangle(
					loc.X + loc.Width / 2 - thickness / 2,
					loc.Y + 2,
					thickness,
					loc.Height - 4);

			g.FillRectangle(plusBrush, plusRect);

			plusRect =
				new Rectangle(
					loc.X + 2,
					loc.Y + loc.Height / 2 - thickness / 2,
					loc.Width - 4,
					thickness);

			g.FillRectangle(plusBrush, plusRect);
		}
	}

	protected override void OnAfterPaintFrame(PaintLayerEventArgs e) {
		base.OnAfterPaintFrame(e);
		// ColorFillActive is also added by GetPaintState when a child is selected, so the button
		// shows while a choice is being edited.
		if (e.Contains(PaintState.ColorFillActive) && !e.Contains(PaintState.HidePanelFrame))
			PaintAddButton(e.Graphics);
	}

	protected override void OnPaintShapeLayer(PaintLayerEventArgs e) {
		if (!Shape.IsNonVisual)
			base.OnPaintShapeLayer(e);
	}

	/// <summary>
	/// Covers the 14-unit button plus the margin and another 14 units, 33 wide in total. It is
	/// empty when there is no add button. The measured label is covered separately by
	/// clickToAddChoiceRect.
	/// </summary>
	private RectangleF AddButtonLocation {
		get {
			RectangleF result = RectangleF.Empty;

			if ((Shape as IInteractionBaseShape) is { ShowAddButton: true } interactionShape) {
				PointF point = interactionShape.AddButtonPoint;
				result = new RectangleF(point.X, point.Y, 14F, 14F);
				result.Width += addbuttonleftmargin + 14;
			}

			return result;
		}
	}

	/// <summary>
	/// True only when the point is over the button or the last painted label, the shape or a
	/// descendant is selected, and Choices.Count is below MaxChoices. Once the limit is reached,
	/// the button stops reacting.
	/// </summary>
	protected bool GetAddButtonHover(int x, int y) {
		if ((Shape as IInteractionBaseShape) is { } interaction) {
			if (AddButtonLocation.Contains(x, y) || clickToAddChoiceRect.Contains(x, y)) {
				if (Shape.Selected || interaction.IsAnyChildSelectedInHeirarchy) {
					if (interaction.Choices.Count < interaction.MaxChoices)
						return true;
				}
			}
		}

		return false;
	}

	public override bool DoHitTest(int x, int y) {
		bool result = base.DoHitTest(x, y);
		// Lets the button receive mouse input even though it lies outside the area the base class
		// tests.
		if (!result && GetAddButtonHover(x, y))
			result = true;
		return result;
	}

	protected override void OnMouseUp(MouseEventArgs e) {
		base.OnMouseUp(e);

		if ((Shape as IInteractionBaseShape) is { } interaction) {

			IShape? shape = null;

			// Only acts on a hover hit while this layer or a descendant is selected. AddChoice
			// runs first, then the slide's time manager is set.
			if (Selected || interaction.IsAnyChildSelectedInHeirarchy) {
				if (GetAddButtonHover(e.X, e.Y)) {
					shape = interaction.AddChoice() as IShape;
					((IShape)interaction).Slide.RootSlide.SetSelectedTimeManager(((IShape)interaction).Slide as ITimeManager, default);
				}
			}

			// Selection moves to the new shape only when AddChoice returned an IShape. Otherwise
			// the current selection stays.
			if (shape != null) {
				Deselect(ShapeSelectionReason.ChildAdded);
				shape.SelectOnly(ShapeSelectionReason.Added);
				shape.InlineEdit();
			}
		}
	}

	protected override void OnMouseMove(MouseEventArgs e) {
		base.OnMouseMove(e);
		// Only sets the hand cursor; it is not reset here.
		if (GetAddButtonHover(e.X, e.Y))
			Cursor = Cursors.Hand;
	}

	/// <summary>
	/// Forces IsDragging on for this one paint, and the finally block restores the earlier value
	/// even if InvokePaint throws.
	/// </summary>
	protected internal override void PaintDrag(PaintLayeredEventArgs e) {
		bool wasDragging = IsDragging;
		IsDragging = true;
		try {
			InvokePaint(e);
		} finally {
			IsDragging = wasDragging;
		}
	}

	protected override DragEdge GetDragEdge(int x, int y) {
		DragEdge edge = base.GetDragEdge(x, y);
		// Returning Button over the add button makes it answer as a drag edge where the base finds
		// none.
		if (edge == DragEdge.None && GetAddButtonHover(x, y))
			edge = DragEdge.Button;
		return edge;
	}

	protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate) {
		PaintState result = base.GetPaintState(imageContext, pstate);
		if ((Shape as IInteractionBaseShape) is { IsAnyChildSelectedInHeirarchy: true }) {
			result |= PaintState.ColorFillActive;
		}

		return result;
	}

	public override RectangleF AreaRectangle(RectangleF r, float angle) {
		RectangleF area = base.AreaRectangle(r, angle);
		RectangleF button = AddButtonLocation;
		// Without the union, the button drawn outside the frame would fall outside the shape's
		// area.
		return button.IsEmpty ? area : RectangleF.Union(area, button);
	}

	protected override bool HasFocusRectangle => false;

}
