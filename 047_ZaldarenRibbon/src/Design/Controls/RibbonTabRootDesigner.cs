/*
 * Lets a ribbon tab be edited as the root of its own design surface. It keeps all
 * RibbonTabDesigner behavior and, as an IRootDesigner, gives the designer a scrollable frame that
 * hosts the tab at a 15-pixel offset. Initialize builds the frame, places the tab in it and
 * selects the tab. Dispose disposes the frame, which first detaches the tab.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.ComponentModel;
using System.ComponentModel.Design;

using System.Drawing;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Design.Controls {
   internal class RibbonTabRootDesigner : RibbonTabDesigner, IRootDesigner {
      //Fields
      private DesignerFrame frame;
      //Methods
      public override void Initialize(IComponent component) {
         base.Initialize(component);
         frame = new DesignerFrame(component.Site);
         frame.Initialize((Control)((object)(component)));
         ((ISelectionService)(this.GetService(typeof(ISelectionService)))).SetSelectedComponents(new object[] { component }, SelectionTypes.Auto);
      }
      protected override void Dispose(bool disposing) {
         if(disposing && frame != null) {
            frame.Dispose();
            frame = null;
         }
         base.Dispose(disposing);
      }

      #region IRootDesigner Members

      public object GetView(ViewTechnology technology) {

         // Only a Windows Forms view exists, matching SupportedTechnologies; any other request
         // throws NotSupportedException.
         if(technology == ViewTechnology.WindowsForms) {
            return frame;
         }
         else {
            throw new NotSupportedException();
         }
      }

      public ViewTechnology[] SupportedTechnologies {
         get {
            return new ViewTechnology[]{ViewTechnology.WindowsForms};
         }

      }

      #endregion

      //Nested Types
      private class DesignerFrame : ScrollableControl {
         //Fields
         private ISite designerSite;
         private Control control;
         //Constructors
         public DesignerFrame(ISite site) {
            designerSite = site;
            this.AutoScroll = true;
            // The 15-pixel scroll margin matches the location given to the hosted control in
            // Initialize, leaving the same gap at the far edges when scrolling.
            this.AutoScrollMargin = new Size(15, 15);
         }
         //Methods
         protected override bool ProcessDialogKey(Keys keyData) {
            // Reports no dialog key as handled, so the frame performs no dialog-key navigation of
            // its own.
            return false;
         }
         public void Initialize(Control control) {
            this.control = control;
            this.Controls.Add(control);

            //Set the standard positions and visibility
            control.Location = new Point(15, 15);
            control.Visible = true;
            control.Enabled = true;
         }
         protected override void Dispose(bool disposing) {
            // The tab is hidden and unparented before base.Dispose, so disposing the frame does
            // not dispose the tab along with the frame's child controls.
            if(disposing && control != null) {
               control.Visible = false;
               control.Parent = null;
               control = null;
            }
            base.Dispose(disposing);
         }
      }
   }
}
