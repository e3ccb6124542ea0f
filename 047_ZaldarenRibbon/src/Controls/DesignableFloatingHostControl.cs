/*
 * A design-time floating popup host that passes mouse, drag-and-drop and double-click input to the
 * designers of the widgets under the cursor. Hit-testing climbs from the item under a point to its
 * nearest sited ancestor, so only widgets that belong to the designer receive input. A left press
 * records a widget whose designer then gets the moves and the release, and a mouse-capture change
 * ends that gesture the same way. During a drag, the hovered target is tracked so its designer is
 * told when the cursor moves to another widget, leaves or drops.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Controls
{
	/// <summary>
	/// FloatingControlHostForm variant that support designable elements
	/// </summary>
	internal class DesignableFloatingHostControl : FloatingHostControl
	{
		private IServiceContainer serviceContainer;
		private IDesignerHost designerHost;
		/// <summary>
		/// Widget whose designer received the last left press; it keeps getting mouse moves until
		/// release or capture loss clears it.
		/// </summary>
		private WidgetBase draggingWidget;
		/// <summary>
		/// Current drop target; assign through DraggingOverWidget so the previous target's designer
		/// is notified.
		/// </summary>
		private WidgetBase draggingOverWidget;

		#region Constructor
		/// <summary>
		/// The designer host comes from the given container; if it returns no IDesignerHost, every
		/// later designer lookup here throws.
		/// </summary>
		public DesignableFloatingHostControl(IServiceContainer serviceProvider, ParentWidgetBase rootWidget, PopupJustificationType level, Rectangle justifyBounds, Rectangle constrainBounds)
			: base(null, rootWidget, level, justifyBounds, constrainBounds)
		{
			serviceContainer = serviceProvider;
			designerHost = (IDesignerHost) serviceProvider.GetService(typeof(IDesignerHost));

			AllowDrop = true;
		}

		#endregion

		#region Drag And Drop
		/// <summary>
		/// When the data holds no WidgetBase array, the effect is left as the event supplied it.
		/// </summary>
		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs de)
		{
			// Make sure we have data of the type we can hadle
			if(!de.Data.GetDataPresent(typeof(WidgetBase[]).FullName)) return;

			// Copy when the Control key is held down, otherwise move.
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control )
			{
				de.Effect = DragDropEffects.Copy;
			}
			else 
			{
				de.Effect = DragDropEffects.Move;
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			// Going through the setter tells the hovered widget's designer that the drag stopped
			// over it.
			DraggingOverWidget = null;
		}

		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs de)
		{
			if (!de.Data.GetDataPresent(typeof(WidgetBase[]).FullName)) return;

			if (DraggingOverWidget != null)
			{
				((WidgetDesigner)designerHost.GetDesigner(draggingOverWidget)).OnStoppedDragging(false, de.Effect == DragDropEffects.Copy);
				// The field is cleared directly, not through the setter, so the designer that just
				// handled the drop is not also sent OnStoppedDragging(true, false).
				draggingOverWidget = null;
			}
		}

		protected override void OnDragOver(System.Windows.Forms.DragEventArgs de)
		{
			if(!de.Data.GetDataPresent(typeof(WidgetBase[]).FullName)) return;

			WidgetBase[] widgets = (WidgetBase[])de.Data.GetData(typeof(WidgetBase[]));

			Point mousePos = PointToClient(new Point(de.X, de.Y)); 
			WidgetBase item = GetDesignableItemAt(mousePos);

			WidgetDesigner designer = item != null ? designerHost.GetDesigner(item) as WidgetDesigner : null;

			// A target accepts only when it has a WidgetDesigner and that designer returns true;
			// otherwise the effect becomes None.
			if(designer != null && designer.OnDraggingWidgetsOver(widgets, mousePos))
			{
				DraggingOverWidget = item;

				// Determine if we are copying or moving while over the target control
				if ((ModifierKeys & Keys.Control) == Keys.Control) 
				{
					de.Effect = DragDropEffects.Copy;
				}
				else 
				{
					de.Effect = DragDropEffects.Move;
				}
			}
			else
			{
				// Dragging over a widget that does not accept drag and drop
				DraggingOverWidget = null;
				de.Effect = DragDropEffects.None;
			}
		}

		private WidgetBase DraggingOverWidget
		{
			get { return draggingOverWidget; }
			set
			{
				// Repeated DragOver events over the same widget change nothing; moving from A to B
				// first calls OnStoppedDragging(true, false) on A's designer.
				if (value != draggingOverWidget)
				{
					if (draggingOverWidget != null)
						((WidgetDesigner)designerHost.GetDesigner(draggingOverWidget)).OnStoppedDragging(true, false);

					draggingOverWidget = value;
				}
			}
		}
		#endregion

		protected override void OnDoubleClick(EventArgs e)
		{
			// Double click over a pop-up shows the default action for it
			WidgetBase widget = GetDesignableItemAt(PointToClient(Cursor.Position));

			if (widget != null)
			{
				((WidgetDesigner)designerHost.GetDesigner(widget)).DoDefaultAction();
			}
		}

		private WidgetBase GetDesignableItemAt(Point position)
		{
			// If the item under the point is unsited but its parent is sited, the parent is
			// returned; null when no ancestor is sited.
			WidgetBase item = GetItemAt(position);

			// Find the parents until we find one that is part of the designer
			while (item != null && item.Site == null)
			{
				item = item.ParentItem;
			}

			return item;
		}

		#region Mouse Events

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// While the left button is held after a press, moves go to the pressed widget's
			// designer even when the cursor is over another widget.
			if (e.Button == System.Windows.Forms.MouseButtons.Left && draggingWidget != null)
			{
				Point p = new Point(e.X, e.Y);

				((WidgetDesigner)designerHost.GetDesigner(draggingWidget)).OnMouseMove(p);
			}
			else
			{
				// Change the cursor when it is over items that support interaction
				Point p = new Point(e.X, e.Y);
				WidgetBase w = GetDesignableItemAt(p);

				if (w != null)
				{
					((WidgetDesigner)designerHost.GetDesigner(w)).OnSetCursor(p);
				}
			}

		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				Point p = new Point(e.X, e.Y);
				WidgetBase w = GetDesignableItemAt(p);

				if (w != null)
				{
					draggingWidget = w;
					((WidgetDesigner)designerHost.GetDesigner(w)).OnMouseDown(p);
				}
			}
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left && draggingWidget != null)
			{
				((WidgetDesigner)designerHost.GetDesigner(draggingWidget)).OnMouseUp(new Point(e.X, e.Y));
				draggingWidget = null;
			}
		}
		#endregion

		private void WmCaptureChanged()
		{
			if(draggingWidget != null)
			{
				Point p = PointToClient(Cursor.Position);
				((WidgetDesigner)designerHost.GetDesigner(draggingWidget)).OnMouseUp(p);
				draggingWidget = null;
			}
		}

		protected override bool ShowMnemonics
		{
				get { return true; }
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Ends any pending press at the current cursor position; this message is not passed on
			// to the base.
			if (m.Msg == Win32.WM_CAPTURECHANGED)
			{
				WmCaptureChanged();
				return;
			}

			base.WndProc(ref m);
		}
	}
}
