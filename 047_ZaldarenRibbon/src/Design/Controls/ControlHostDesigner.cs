/*
 * Provides design-time behaviour for a ribbon control host, passing mouse drags, drag-and-drop of
 * widget arrays, cursor choice, right-clicks and double-clicks on to the designer of the sited
 * widget under the pointer. When no such widget applies, the base control designer handles the
 * event. Initialize must run first, because it fetches the selection and designer-host services
 * that every handler uses. Two fields hold state between calls: draggingWidget covers a mouse drag
 * from its begin to its end, and draggingOverWidget tracks the target of a drag-and-drop from each
 * drag-over until the drop or leave.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design.Controls
{
   internal class ControlHostDesigner : ControlDesigner
   {
#region Overrides of ComponentDesigner

      public override void Initialize(IComponent component)
      {
         base.Initialize(component);

         // When the component is not a SandRibbonControlBase, an error naming both assemblies is
         // shown, but initialization still goes on.
         if(!(component is SandRibbonControlBase))
         {
            SandRibbonLanguage.ShowCachedAssemblyError(component.GetType().Assembly, GetType().Assembly);
         }

         this.selectionService = (ISelectionService)GetService(typeof(ISelectionService));
         this.designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));

         // Enabling drag-drop is what makes the OnDrag* overrides below receive events.
         this.EnableDragDrop(true);
      }

#endregion

#region Overrides of ControllBaseDesigner

      protected override void OnDragEnter(DragEventArgs de)
      {
         // Only data stored under the full type name of a WidgetBase array is handled; for any
         // other data the effect is left as it is.
         if(!de.Data.GetDataPresent(typeof(WidgetBase[]).FullName))
         {
            return;
         }

         // Holding Ctrl chooses Copy and anything else chooses Move; OnDragOver uses the same
         // rule.
         if((Keys.Control & Control.ModifierKeys) == Keys.Control)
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
         // Going through the property tells the last target's designer that dragging stopped, with
         // (true, false).
         this.DraggingOverWidget = null;
      }

      protected override void OnDragDrop(DragEventArgs de)
      {
         if(!de.Data.GetDataPresent(typeof(WidgetBase[]).FullName))
         {
            return;
         }

         // The drop goes to the target found by the last OnDragOver. The field is cleared directly
         // rather than through the property, so that designer gets only this drop call and not the
         // (true, false) call as well.
         if(this.DraggingOverWidget != null)
         {
            ((WidgetDesigner)this.designerHost.GetDesigner(
               this.draggingOverWidget)).OnStoppedDragging(false, de.Effect == DragDropEffects.Copy);
            this.draggingOverWidget = null;
         }
      }

      protected override void OnDragOver(DragEventArgs de)
      {
         if(!de.Data.GetDataPresent(typeof(WidgetBase[]).FullName))
         {
            return;
         }

         var widgets = (WidgetBase[])de.Data.GetData(typeof(WidgetBase[]));

         // de.X and de.Y are screen coordinates, so they are mapped into the control before
         // hit-testing.
         var pt = this.Control.PointToClient(new Point(de.X, de.Y));

         var widget = GetDesignableItemAt(pt);

         // A widget whose designer is not a WidgetDesigner yields null here and ends up in the
         // None branch.
         var designer = widget != null ? this.designerHost.GetDesigner(widget) as WidgetDesigner : null;

         // The widget's designer decides whether it accepts these widgets at this point; only then
         // does the widget become the current target.
         if(designer != null && designer.OnDraggingWidgetsOver(widgets, pt))
         {
            this.DraggingOverWidget = widget;
            if((Keys.Control & Control.ModifierKeys) == Keys.Control)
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
            this.DraggingOverWidget = null;
            de.Effect = DragDropEffects.None;
         }
      }

#endregion

      private WidgetBase DraggingOverWidget
      {
         get
         {
            return this.draggingOverWidget;
         }
         set
         {
            // On a change from widget A to widget B, only A's designer receives
            // OnStoppedDragging(true, false), and it receives it once.
            if(this.draggingOverWidget != value)
            {
               if(this.draggingOverWidget != null)
               {
                  ((WidgetDesigner)this.designerHost.GetDesigner(
                     this.draggingOverWidget)).OnStoppedDragging(true, false);
               }

               this.draggingOverWidget = value;
            }
         }
      }

      [Obsolete]
      public override void  OnSetComponentDefaults()
      {
         base.OnSetComponentDefaults();

         // The first RibbonManager found in the container is assigned between change
         // notifications, and the loop returns after it; when none exists, Manager is left
         // unchanged.
         foreach(var o in this.designerHost.Container.Components)
         {
            var manager = o as RibbonManager;
            if(manager != null)
            {
               RaiseComponentChanging(TypeDescriptor.GetProperties(this.Component)["Manager"]);
               this.ControlHost.Manager = manager;
               RaiseComponentChanged(TypeDescriptor.GetProperties(this.Component)["Manager"],
                                                         null, null);
               return ;
            }
         }
      }

      protected override void  OnSetCursor()
      {
         var pt = this.Control.PointToClient(Cursor.Position);

         var item = GetDesignableItemAt(pt);

         if (item != null && item.Site != null)
         {
            ((WidgetDesigner)this.designerHost.GetDesigner(item)).OnSetCursor(pt);
         }
         else
         {
            Cursor.Current = Cursors.Default;
         }
      }

      private bool CanPassMouseThrough()
      {
         // This always returns true, so it never blocks the widget path in OnMouseDragBegin.
         return true;
      }

      private WidgetBase GetDesignableItemAt(Point position)
      {
         // The hit-test can return an unsited nested item, so the walk climbs ParentItem to the
         // nearest sited ancestor, or returns null; a press on an unsited child of a sited group
         // gives the group.
         var widget = ControlHost.GetItemAt(position);

         while(widget != null && widget.Site == null)
         {
            widget = widget.ParentItem;
         }
         return widget;
      }

      protected override void OnMouseDragBegin(int x, int y)
      {
         // Take the 'hit-test' coordinates and convert it to the controls client area.
         var pt = this.Control.PointToClient(new Point(x, y));

         var widget = GetDesignableItemAt(pt);

         // The root widget is excluded here, so pressing on it gets base designer handling.
         if(CanPassMouseThrough() && widget != null && widget.Site != null
            && widget != ControlHost.RootWidget)
         {
            // This widget is stored so that every move and the end of the drag reach the same
            // designer, even after the pointer leaves it.
            this.draggingWidget = widget;

            ((WidgetDesigner)this.designerHost.GetDesigner(widget)).OnMouseDown(pt);
         }
         else
         {
            base.OnMouseDragBegin(x, y);
         }
      }

      protected override void OnMouseDragMove(int x, int y)
      {
         if(this.draggingWidget != null)
         {
            // Take the 'hit-test' coordinates and convert it to the controls client area.
            var pt = this.Control.PointToClient(new Point(x, y));

            ((WidgetDesigner)this.designerHost.GetDesigner(this.draggingWidget)).OnMouseMove(pt);
         }
         else
         {
            base.OnMouseDragMove(x, y);
         }
      }

      protected override void OnMouseDragEnd(bool cancel)
      {
         if(this.draggingWidget != null)
         {
            // No coordinates are passed in, so the current cursor position is used.
            var pt = this.Control.PointToClient(Cursor.Position);

            ((WidgetDesigner)this.designerHost.GetDesigner(this.draggingWidget)).OnMouseUp(pt);

            this.draggingWidget = null;
         }
         else
         {
            base.OnMouseDragEnd(cancel);
         }
      }

      private void OnMouseDoubleClick(WidgetBase widget)
      {
         this.designerHost.GetDesigner(widget).DoDefaultAction();
      }

      protected override void WndProc(ref Message m)
      {
         switch(m.Msg)
         {
         case MessageTypes.WM_LBUTTONDBLCLK:
            // A double-click acts on the primary selection, not on a hit-test, so it relies on the
            // earlier click having selected the widget.
            if(this.selectionService.PrimarySelection is WidgetBase)
            {
               OnMouseDoubleClick((WidgetBase)this.selectionService.PrimarySelection);
            }
            else
            {
               base.WndProc(ref m);
            }
            break;
         case MessageTypes.WM_RBUTTONDOWN:
            // Take the 'hit-test' coordinates and convert it to the controls client area.
            var pt = this.Control.PointToClient(Cursor.Position);

            var item = GetDesignableItemAt(pt);
            // Right-clicking a sited, non-root widget selects it, and the message is not passed on
            // to the base class.
            if(item != null && item.Site != null && item != ControlHost.RootWidget)
            {
               this.selectionService.SetSelectedComponents(new object[] { item },
                                                            SelectionTypes.MouseDown | SelectionTypes.Click);
            }
            else
            {
               base.WndProc(ref m);
            }
            break;

         default:
            base.WndProc(ref m);
            break;
         }
      }

      public SandRibbonControlBase ControlHost
      {
         get
         {
            // This is null when the designed control is not a SandRibbonControlBase.
            return this.Control as SandRibbonControlBase;
         }
      }

      ISelectionService selectionService;
      IDesignerHost designerHost;
      WidgetBase draggingWidget;
      WidgetBase draggingOverWidget;
   }
}
