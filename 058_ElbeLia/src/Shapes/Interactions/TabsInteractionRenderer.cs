using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;
using Zaldaren.Design;
namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class TabsInteractionRenderer : DrawingShapeRenderer
{
	private const int STATE_DRAGGINGVERTEX = 1;
	public const string LocalName = "tabsIntr";

	#region Constructors

	public TabsInteractionRenderer(IShape shape) : base(shape)
	{
	}


	public TabsInteractionRenderer(TabsInteractionRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
	{
	}

	public TabsInteractionRenderer(XElement xelement, IXContext context) : base(xelement, context)
	{
	}

	private TabsInteractionRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}

	#endregion

	#region Properties

	protected override XName XName => LocalName;

	#endregion

	public override PointF[] GetHandlePoints(RectangleF r)
	{
		var pt = VertexPoint;
		if (pt != PointF.Empty)
			return [pt];

		return [];
	}

	protected override bool HandleContains(int x, int y)
	{
		var contains = VertexRectangle.Contains(x, y);

		// The dragging-vertex state is set only when the hit test succeeds and the handle is
		// already in drag mode.
		if (contains && IsDraggingVertex) SetState(STATE_DRAGGINGVERTEX, contains);

		return contains;
	}

	protected override void SetHandlePos(RectangleF r, PointF p)
	{
		if (GetState(STATE_DRAGGINGVERTEX)) //Thumbs horizontal only
		{
			// Only the X coordinate is used, so the handle moves horizontally. The width is
			// measured from the interaction's left edge.
			if (Shape is TabsInteraction ti) ti.CustomTabWidth = p.X - ti.Left;
		}
	}


	public override void Commit()
	{
		base.Commit();
		if (Shape is TabsInteraction ti)
			ti.ResetHistory();
	}

	private PointF VertexPoint
	{
		get
		{
			if (Shape is not TabsInteraction ti)
				return PointF.Empty;

			return new PointF(ti.Left + ti.TabWidth, ti.Top);
		}
	}

	private Rectangle VertexRectangle
	{
		get
		{
			var pt = Point.Round(VertexPoint);

			// The hit area is a 12 by 12 box centred on the handle point.
			return new Rectangle(pt.X - 6, pt.Y - 6, 12, 12);
		}
	}


	/// <summary>
	/// The unselected pass draws an outline of every tab except the selected one. The selected pass
	/// draws the content frame together with the selected tab.
	/// </summary>
	public override void OnPaintAppearance(PaintLayerEventArgs e)
	{
		var path = new GraphicsPath();
		var ti = Shape as TabsInteraction;
		// If the shape is not a TabsInteraction, this line throws.
		bool unselected = ti!.PaintingUnselected;
		TabShape? selectedTab = ti.SelectedTab;
		
		if (e.Contains(PaintState.Export))
		{
			//Export is always for the selected/active tab
			//while painting we paint all tabs and sort them to be painted when not selected
			selectedTab = ti.SelectedTabShapeForExport;
		}

		var r = ImagingHelper.NormalizeRectangle(e.Bounds);


		//For simplicity of coordinates
		var cornerRadius = 3f;
		var w = cornerRadius * 2;
		var h = cornerRadius * 2;
		var tr = r.Left + ti.TabWidth;
		var tl = r.Left + (r.Width - (w + 1));
		var tt = r.Top + 1;
		var tb = tt + (r.Height - 1 - (h + 1));

		var shapes = new List<IShape>(ti.ChoiceShapes);
		shapes.Sort(new VerticalChoiceComparer());
		// After the reverse, the lowest tab is first in the list and the topmost tab is last.
		shapes.Reverse();
		bool drawTopLeft = true;
		if (unselected)
		{
			//Draw arch around unselected state
			//Skip if it is the last one would we won't be able
			// to see it anyways
			if (shapes.Count > 0 && shapes[shapes.Count - 1] == selectedTab)
			{
				drawTopLeft = false;
			}
			else
			{
				float start = tr + cornerRadius;
				path.AddLine(start, tt, start, tt);
				path.AddArc(tr, tt, w, h, 270, -90);
			}
		}
		else
		{
			//Top right corner
			path.AddArc(tl, tt, w, h, 270, 90);
			path.AddArc(tl, tb, w, h, 360, 90);
		}

		// If we don't have a selected tab skip painting
		//  and do bottom left corner
		if (selectedTab == null || (selectedTab != null && selectedTab.Bottom < ti.Bottom))
		{
			if (unselected)
			{
				if (shapes.Count > 0)
				{
					//Draw bottom to match next unselected choice
					//(or nothing if next to the bottom)
					IShape? sibling = null;
					foreach (var sh in shapes)
					{
						if (sh != selectedTab)
						{
							sibling = sh;
							break;
						}
					}

					if (sibling != null)
					{
						float top = sibling.Bottom;
						path.AddLine(tr, top, tr, top);
					}
				}
			}
			else
			{
				//Bottom left
				path.AddArc(tr, tb, w, h, 90, 90);
			}
		}


		//Now we can draw all the tabs
		bool allbottomright = true;
		if (unselected)
		{
			foreach (TabShape ts in shapes)
			{
				if (ts != selectedTab)
				{
					bool dbr;
					AddTabToPath(path, ts, ti, w, h, out dbr);
					if (!dbr)
						allbottomright = false;
				}
			}
		}
		else
		{
			AddTabToPath(path, selectedTab, ti, w, h, out allbottomright);
		}

		//Connect if needed
		if (allbottomright && drawTopLeft)
		{
			path.AddArc(tr, tt, w, h, 180, 90); //Top left
		}

		path.CloseAllFigures();

		Warp(path, e.Bounds, r);

		FillAndOutlinePath(e, path, r);

		TransformPath(path, e.Bounds);

		//Upate the path for hit testing.
		SetPath(path);
	}

	private void AddTabToPath(GraphicsPath path, TabShape? tab, TabsInteraction ti, float w, float h, out bool drawtopleft)
	{
		drawtopleft = true;
		if (tab != null)
		{
			float tl = tab.Left + 1;
			float tr = tab.Right;
			float tt = tab.Top + 1;
			float tb = tab.Bottom;
			path.AddLine(tr, tb, tr, tb);
			path.AddArc(tl, tb - h, w, h, 90, 90); //Bottom right corner
			path.AddArc(tl, tt, w, h, 180, 90); //Left side
			path.AddLine(tr, tt, tr, tt);
			// This is false when the tab sits at the interaction's top, because the tab itself
			// then covers the top-left corner.
			drawtopleft = tab.Top > ti.Top;
		}
	}
}

internal sealed class TabsPaintLayerTag(bool paintingUnselected, TabShape? selectedTabShapeForExport)
{
	public bool PaintingUnselected = paintingUnselected;
	public TabShape? SelectedTabShapeForExport = selectedTabShapeForExport;

	public override string ToString()
	{
		if (SelectedTabShapeForExport != null) return SelectedTabShapeForExport.UniqueKey;
		return base.ToString()!;
	}
}
