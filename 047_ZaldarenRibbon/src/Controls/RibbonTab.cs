/*
 * Implements one page of a ribbon: a control whose root widget is a strip of chunks, which it
 * paints below a tab-strip band. The parent Ribbon supplies the tab header's position and editing
 * context, and shows the context menu on right-click. Changes to text, availability or
 * editing-context reference are reported back to that Ribbon. Visibility changes only through
 * SetActualVisibility, because the standard visibility path is overridden to do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon.Design.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Controls;

[ToolboxItem(false)]
[Designer(typeof(RibbonTabDesigner))]
[Designer(typeof(RibbonTabRootDesigner), typeof(System.ComponentModel.Design.IRootDesigner))]
public class RibbonTab : SandRibbonControlBase
{
	/// <summary>
	/// Horizontal start and width of this tab's header. The Ribbon sets them through
	/// SetTabLayoutInformation, and OnPaintBackground passes them to the renderer.
	/// </summary>
	private int tabOffset;
	private int tabWidth;

	private string editingContextReference = string.Empty;
	private EditingContext? resolvedEditingContext = null;
	private bool available = true;

	protected override void OnResize(EventArgs e)
	{
		Size _s = this.Size;

		base.OnResize(e);
	}

	protected override Rectangle GetToolTipJustifyBounds(WidgetBase widget)
	{
		// Spans the widget horizontally but the full client height plus 3 pixels vertically.
		return new Rectangle(widget.Bounds.X, this.ClientRectangle.Y, widget.Bounds.Width, this.ClientRectangle.Height + 3);
	}

	public RibbonTab()
	{
		this.RootWidget = new RibbonChunkStrip();
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);

		if
		(
			e.Button == MouseButtons.Right &&
			Ribbon != null &&
			Ribbon.AutoContextMenu
		)
		{
			WidgetBase? _i = GetItemAt(new Point(e.X, e.Y));
			if
			(
				_i != null
			)
			{
				// The menu is shown by the Ribbon, so the point is mapped from this tab's
				// coordinates through screen coordinates into the Ribbon's client coordinates.
				Point _p = this.Ribbon.PointToClient(this.PointToScreen(new Point(e.X, e.Y)));

				this.Ribbon.ShowContextMenu(_p, _i);
			}
		}
	}

	public RibbonTab(string text)
        : this()
	{
		this.Text = text;
	}
    protected override AccessibleObject CreateAccessibilityInstance()
    {
        return RootWidget.AccessibleObject;
    }

	internal void SetActualVisibility(bool visible)
	{
		if (visible)
		{
			// If the form or ribbon are disposed, we don't want to activate the 
			//  tabs since it will make the ribbon visible again
			if (IsDisposed || Disposing || Ribbon != null && (Ribbon.IsDisposed || Ribbon.Disposing))
				return;
		}
		// Calls the base directly because this class's SetVisibleCore override ignores its
		// argument.
		base.SetVisibleCore(visible);
	}

	/// <summary>
	/// Ignores the value, so setting Visible has no effect and the Ribbon controls visibility
	/// through SetActualVisibility.
	/// </summary>
	protected override void SetVisibleCore(bool value)
	{
	}

	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
		if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
		{
			return;
		}

		DrawingMethods.ClearGraphics(pevent.Graphics, WorkingRenderer.ColorTable.RibbonBackground);
		using (SolidBrush _brush = new SolidBrush(WorkingRenderer.ColorTable.RibbonTabStripBackground))
		{
			// Paints a 3-pixel band across the top in the tab-strip color.
			pevent.Graphics.FillRectangle(_brush, 0, 0, this.ClientRectangle.Width, 3);
		}

		// With no resolved editing context the tab color is transparent.
		Color _tabClr = this.resolvedEditingContext != null ? this.resolvedEditingContext.Color : Color.Transparent;
		WorkingRenderer.DrawRibbonTabBackground(pevent.Graphics, DisplayRectangle, tabOffset, tabWidth, _tabClr);
	}

	internal void SetTabLayoutInformation(int tabOffset, int tabWidth)
	{
		this.tabOffset = tabOffset;
		this.tabWidth = tabWidth;

		// Only the top one-pixel row is invalidated after the header layout changes.
		Invalidate(new Rectangle(0, 0, this.Width, 1));
	}

	public WidgetBase? GetTabWidget()
	{
		return Ribbon?.GetTabStripTab(this);
	}

	protected override void CreateHandle()
	{
		{
			int _index = -1;
			if (Parent != null)
			{
				// Remembers this control's position among its siblings so it can be put back once
				// the handle exists.
				_index = Parent.Controls.IndexOf(this);
			}
			base.CreateHandle();

			if (Parent != null)
			{
				Parent.Controls.SetChildIndex(this, _index);
			}
		}
	}

	protected internal override bool ParticipateInKeyboardFocus
	{
		get
		{
			return false;
		}
	}

	internal EditingContext? ResolvedEditingContext
	{
		get
		{
			return this.resolvedEditingContext;
		}
		set
		{
			// Compares by reference and repaints only when a different context object is assigned.
			if ((object?)value != (object?)this.resolvedEditingContext)
			{
				this.resolvedEditingContext = value;
				this.Invalidate();
			}
		}
	}

	/// <summary>Whether the tab shows at all: one that does not stays hidden whatever its editing context.</summary>
	[Browsable(false), DefaultValue(true)]
	public bool Available
	{
		get => this.available;
		set
		{
			if (value != this.available)
			{
				this.available = value;
				this.Ribbon?.NotifyTabContextMembershipChanged();
			}
		}
	}

	[Category("Behavior"), DefaultValue(""),
	Description("If specified, indicates the editing context that must be active for this tab to be shown."), TypeConverter(typeof(EditingContextReferenceConverter))]
	public string EditingContextReference
	{
		get
		{
			return this.editingContextReference;
		}
		set
		{
			if (value == null)
			{
				value = string.Empty;
			}
			// Null becomes empty, and the stored value is upper-cased, so "Table" is kept as
			// "TABLE".
			value = value.ToUpper();
			this.editingContextReference = value;
			if (this.Ribbon != null)
			{
				this.Ribbon.NotifyTabContextMembershipChanged();
			}
		}
	}


    [Browsable(true)]
    public override string Text
    { 
        get
        { 
            return base.Text; 
        }
        set
        {
            base.Text = value;

            if (Ribbon != null)
            {
                Ribbon.NotifyTabTextChanged(this);
            }
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public WidgetCollection Chunks
	{
		get
		{
			// The cast holds because the constructor sets RootWidget to a RibbonChunkStrip.
			return ((RibbonChunkStrip)RootWidget).Items;
		}
	}

    [Browsable(false)]
    public Ribbon? Ribbon
	{
        get
        {
			// Null when the parent is not a Ribbon, in which case the change notifications above
			// are skipped.
			return Parent as Ribbon;
        }
    }

	protected override Size DefaultSize
	{
		get
		{
			return new Size(800, 90);
		}
	}
}
