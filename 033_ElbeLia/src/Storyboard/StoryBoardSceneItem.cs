/*
 * Represents a scene as a box on the storyboard whose bounds enclose the slide items grouped under
 * the scene's Guid. The bounds are recomputed when the storyboard resizes and whenever Collapsed
 * actually changes. While collapsed, the box shrinks to item size and paints up to ten child
 * thumbnails in a three-column grid under a collapse/expand arrow. Most slide-related members
 * return null because a scene carries no slide, shapes or triggers of its own.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Properties;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Reactive;

namespace ElbeLia.Storyboard
{
	public sealed class StoryBoardSceneItem : StoryBoardItemBase
		, IStoryBoardItem
	{
		private const int StoryboardSceneTitleFontSize = 12;

		private bool collapsed;

		public StoryBoardSceneItem(StoryBoard storyboard, ISimulationScene scene)
			: base(storyboard)
		{
			Scene = scene;
			// Inflating by ZoomedSpacing and then offsetting by the same amount keeps the left and
			// top edges in place. Width grows by 2×spacing and height by 2×spacing plus 25, e.g.
			// client (0,0,100,50) with spacing 10 becomes (0,0,120,95).
			var rect =
				Rectangle.Inflate(ClientRectangle, storyboard.ZoomedSpacing, storyboard.ZoomedSpacing);
			rect.Offset(storyboard.ZoomedSpacing, storyboard.ZoomedSpacing);
			Left = rect.Left;
			Top = rect.Top;
			Width = rect.Width;
			Height = rect.Height + 25;
			storyboard.SizeChanged += storyboard_SizeChanged;
		}

		private void storyboard_SizeChanged(object sender, EventArgs e)
		{
			UpdateSize();
		}


		#region Drawing

		private const int CollapseExpandSize = 12;

		/// <summary>
		/// When storyboard is null, the lifted comparison is false, so the full 12-point size is
		/// used.
		/// </summary>
		protected override float FontSize => storyboard?.Zoom < 50 ? 6 : StoryboardSceneTitleFontSize;

		protected override string FontName => MetroTheme.SemiBoldFontname;

		public override string DisplayName
		{
			get
			{
				// Returns an empty name while disposing, so repaint or lookup during teardown
				// never touches a scene that is being released.
				if (IsDisposing)
				{
					return string.Empty;
				}
				return Scene == null ? ElbeLia.Properties.Resources.Scene : Scene.DisplayName;
			}
		}

		#endregion
		#region Properties

		public override ITriggerBase Navigationtrigger => null;

		public override bool DrawNextLines => false;

		public override Image GetImage(Rectangle rect)
		{
			return null;
		}



		public override IStorylineSlideBase Slide => null;

		public override IShapeCollection Shapes => null;

		public override ISubSlides SubSlides => null;

		public override ISimulationScene Scene { get; set; }

		public override string Name
		{
			get { return Scene == null ? ElbeLia.Properties.Resources.Scene : Scene.Name; }
			set
			{
				if (Scene != null)
				{
					Scene.Name = value;
					InvalidateStoryBoard();
				}
			}
		}

		public override string GroupName => Name;

		public override StoryBoardActions GetActionAreaAtPoint(Point point)
		{
			var hitrect = new Rectangle(point.X, point.Y, 1, 1);

			// Only the collapse icon is clickable. The result reports ActionCollapse while already
			// collapsed and ActionExpand while expanded; everything else is None.
			if (CollapseRect != Rectangle.Empty && hitrect.IntersectsWith(CollapseRect))
			{
				return Collapsed ? StoryBoardActions.ActionCollapse : StoryBoardActions.ActionExpand;
			}
			return StoryBoardActions.None;
		}

		public override bool Collapsed
		{
			get { return collapsed; }
			set
			{

				// Side effects run only on a real change, so setting the same value again does not
				// resize or notify. Size is updated before the storyboard is told, and the value
				// is then mirrored onto the scene.
				var changed = collapsed != value;
				collapsed = value;


				if (changed)
				{
					UpdateSize();
					storyboard.SceneCollapsed();
					if (Scene != null)
					{
						Scene.Collapsed = value;
					}
				}
			}
		}

		public override RectangleF TitleRectangle
		{
			get
			{
				// Primary scenes indent the title 30 instead of 10. The width leaves room for the
				// 12-pixel icon plus a 10-pixel gap, e.g. client width 200 and primary gives 200 -
				// 12 - 10 - 30 = 148.
				var left = IsPrimary ? 30 : 10;
				var width = ClientRectangle.Width - CollapseExpandSize - 10 - left;
				return new Rectangle(ClientRectangle.Left + left, ClientRectangle.Top + 10, width, Textsize.Height);
			}
		}

		public override ITriggerCollection Triggers => null;

		public bool LoadStateCollapsed { get; set; }
		#endregion

		#region IStoryBoardItem

		public override Rectangle TotalHitRectangle => ClientRectangle;

		public override int Right => Left + (Collapsed ? Location.Width : Width);

		public Image GetCurrentImage()
		{
			return null;
		}
		public IStoryBoardItem ParentItem { get; set; } = null;

		public void ClearUsedPoints()
		{
			if (usedpoints != null)
			{
				usedpoints.Clear();
			}
		}

		#endregion

		#region UpdateSize

		private Rectangle GetFirstCollapsedSize()
		{
			return UpdateSizeInternal(true);
		}

		public override void UpdateSize()
		{
			UpdateSizeInternal(false);
		}

		public Rectangle UpdateSizeInternal(bool firstchildonly = false)
		{
			if (Scene == null)
			{
				return Rectangle.Empty;
			}
			// Computes the bounding box of the group's slide items. With firstchildonly, only the
			// first item counts and only Top is written back; Left, Width and Height stay as they
			// are.
			var slideitems = storyboard.SlideItemsInGroup(Scene.Guid);

			var right = int.MinValue + 1;
			var bottom = int.MinValue + 1;
			var left = int.MaxValue;
			var top = int.MaxValue;
			var rect = new Rectangle();

			// Padding is four zoomed spacings but never more than the base Spacing. It is added
			// below the items and also offsets the default box from DefaultTop.
			var padding = Math.Min(storyboard.ZoomedSpacing * 4, StoryBoardConstants.Spacing);

			if (slideitems != null && slideitems.Count > 0)
			{
				foreach (var slideitem in slideitems)
				{
					left = Math.Min(slideitem.Left, left);
					top = Math.Min(slideitem.Top, top);
					right = Math.Max(slideitem.Right, right);
					bottom = Math.Max(slideitem.Bottom, bottom);
					if (firstchildonly) break;
				}
			}
			else
			{
				// With no slide items, the box is one zoomed item size placed a spacing to the
				// right of the current Left.
				right = Left + storyboard.ZoomedSpacing + StoryBoardConstants.ItemSize.Width * storyboard.Zoom / 100;
				left = Left + storyboard.ZoomedSpacing;
				top = storyboard.DefaultTop + padding;
				bottom = top + StoryBoardConstants.ItemSize.Height * storyboard.Zoom / 100;
			}
			rect.Width = right - left;
			rect.Height = bottom - top + padding;
			rect.X = left;
			rect.Y = top - 10;

			rect = Rectangle.Inflate(rect, storyboard.ZoomedSpacing, storyboard.ZoomedSpacing);

			// With an odd ZoomedSpacing, a rect exactly one pixel below the current Top is snapped
			// back to Top.
			if (storyboard.ZoomedSpacing % 2 != 0)
			{
				var test = storyboard.ZoomedSpacing % 2;
				if (test + rect.Top == Top)
				{
					rect.Y = Top;
				}
			}

			// Top sits 20 above the inflated bounds to leave space for the title, and the stored
			// Height adds 57. For example, one item (100,200)-(260,300), spacing 5 and padding 20
			// gives rect (95,185,170,130), Top 165 and Height 187.
			Top = rect.Top - 20;
			if (!firstchildonly)
			{
				Left = rect.Left;
				Width = rect.Width;
				Height = rect.Height + 57;
			}
			return new Rectangle(rect.Left, Top, rect.Width, rect.Height + 20);

		}

		#endregion UpdateSize
		public override Guid ParentGuid => Guid.Empty;
		public override bool IsScene => true;

		#region IStoryBoardItem

		Rectangle IStoryBoardItem.TitleRectangle => Rectangle.Round(TitleRectangle);

		Guid IStoryBoardItem.Guid => Scene == null ? Guid.Empty : Scene.Guid;

		#endregion

		void IStoryBoardItem.SetXy(int x, int y)
		{
			Left = x;
			Top = y;
		}

		public override Rectangle ClientRectangle
		{
			get
			{
				var height = Collapsed ? StoryBoardConstants.ItemSize.Height : Height;
				var width = Collapsed ? StoryBoardConstants.ItemSize.Width : Width;

				// Collapsed with a SlidesList, the client area becomes the first child's bounds.
				// That call also rewrites Top, so reading this property can move the item.
				if (SlidesList != null && Collapsed)
				{
					return GetFirstCollapsedSize();
				}
				// Without that, a collapsed box is item-sized and centred within the expanded
				// Width. Height never drops below 40.
				return new Rectangle(Collapsed ? Left + (Width - width) / 2 : Left, Top, width, Math.Max(height,40));
			}
		}

		public override void Paint(PaintEventArgs e, Graphics graphics)
		{
			base.Paint(e, graphics);
			if (Visible)
			{
				PaintCollapseIcon(graphics);
				if (Collapsed)
				{
					PaintchildrenCollapsed(e, graphics);
				}
			}
		}

		private void PaintchildrenCollapsed(PaintEventArgs e, Graphics graphics)
		{
			if (Scene == null)
			{
				return;
			}

			var slideitems = storyboard.SlideItemsInGroup(Scene.Guid);

			if (slideitems != null && slideitems.Count > 0)
			{
				// Thumbnails start 10 pixels below the collapse icon. Each cell takes a third of
				// the inner area after subtracting two half-spacing gaps, e.g. inner width 320
				// with gap 10 gives cells of 100, so column 2 starts at 2×100 + 2×10 = 220.
				var totaltop = CollapseRect.Bottom + 10 - ClientRectangle.Top;

				var childtop = ClientRectangle.Top + totaltop;
				var childleft = ClientRectangle.Left + SlidesList.HalfZoomedSpacing;
				var childtotalwidth = ClientRectangle.Width - (2 * SlidesList.HalfZoomedSpacing);
				var childtotalheight = ClientRectangle.Height - totaltop - StoryBoardConstants.Spacing;

				var childwidth = (childtotalwidth - (2 * SlidesList.HalfZoomedSpacing)) / 3;
				var childheight = (childtotalheight - (2 * SlidesList.HalfZoomedSpacing)) / 3;
				var i = 0;
				// 1 2 3
				// 4 5 6
				foreach (var slideitem in slideitems)
				{
					// Stops after ten thumbnails (indices 0–9), so a fourth row can hold one cell.
					if (i >= 10)
					{
						return;
					}
					var row = i / 3;
					var col = i % 3;

					var childleftoffset = col * childwidth + (col * SlidesList.HalfZoomedSpacing);
					var childtopoffset = row * childheight + row * SlidesList.HalfZoomedSpacing;

					var destrect = new Rectangle(childleft + childleftoffset, childtop + childtopoffset, childwidth, childheight);
					// Cells outside the clip are skipped but still advance the index, so the grid
					// positions stay fixed.
					if (!e.ClipRectangle.IntersectsWith(destrect))
					{
						i++;
						continue;
					}

					// Drawing stops at the first cell that would extend past the available height.
					if (destrect.Bottom > childtop + childtotalheight)
					{
						return;
					}

					// Each image is disposed after drawing. A null image is filled with the window
					// colour instead, and either way gets an outline.
					using (var img = slideitem.GetCurrentImage())
					{
						if (img != null)
						{
							graphics.DrawImage(img, destrect);
						}
						else
						{
							using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowColor))
							{
								graphics.FillRectangle(brush, destrect);
							}
						}

						using (var pen = new Pen(MetroTheme.ColorTable.CaptionGlyphNormalColor))
						{
							graphics.DrawRectangle(pen, destrect);
						}
						i++;

					}
				}
			}
		}

		private void PaintCollapseIcon(Graphics graphics)
		{
			var rect = CollapseRect;
			if (CollapseRect != Rectangle.Empty)
			{
				// The arrow points left while collapsed and down while expanded.
				MetroRenderer.DrawDropDownArrow(graphics, new Point(rect.Left, rect.Top), MetroTheme.ColorTable.WindowTextColor, Collapsed ? ArrowDirection.Left : ArrowDirection.Down);
			}
		}

		private Rectangle CollapseRect
		{
			get
			{
				// The icon is a 12-pixel square, 5 pixels in from the right edge and 6 below the
				// title's top. It is Empty when hidden, which disables both painting and hit
				// testing.
				return Visible
					? new Rectangle(ClientRectangle.Right - 5 - CollapseExpandSize, (int)TitleRectangle.Top + 6, CollapseExpandSize, CollapseExpandSize)
					: Rectangle.Empty;
			}
		}

		public override int Width
		{

			get { return width; }
			set
			{
				width = value;
			}
		}

		public override int Height
		{
			get { return height; }
			set
			{
				if (height != value)
				{
					height = value;
				}
			}
		}

		protected override void DisposeManagedResources()
		{
			ParentItem = null; 
			Scene = null;
			ClearUsedPoints();
			usedpoints = null;
			if (storyboard != null)
			{
				// Unsubscribing stops the storyboard from calling UpdateSize on a disposed item.
				storyboard.SizeChanged -= storyboard_SizeChanged;
			}
			base.DisposeManagedResources();
		}
		protected override void DisposeUnmanagedResources()
		{
		}
	}
}
