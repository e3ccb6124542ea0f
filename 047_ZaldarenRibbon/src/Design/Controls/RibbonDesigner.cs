/*
 * Provides design-time behavior for the ribbon control. It adds "Add Tab" and "Add ToolBar" verbs
 * and creates the application menu, quick access toolbar and tabs inside designer transactions.
 * Clicks on tab headers or the application button select those components instead of starting a
 * drag. Initialize caches the designer host, change and selection services that the later actions
 * use. It also subscribes to component removal, so that removing a direct child control of the
 * ribbon is reported as a change of its Controls property.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Items.Specialized.Root;

namespace Zaldaren.Ribbon.Design.Controls {
   internal class RibbonDesigner : ControlHostDesigner {
      //Fields
      private DesignerVerbCollection customVerbs;
      /// <summary>
      /// Holds the child control whose removal was announced in OnComponentRemoving until
      /// ComponentRemoved arrives for that same component, so the Changing and Changed
      /// notifications on Controls are raised as a pair.
      /// </summary>
      private Control pendingRemoveControl;
      private IDesignerHost designerHost;
      private IComponentChangeService changeService;
      private ISelectionService selectionService;
      //Methods
      public override void Initialize(IComponent component) {
         base.Initialize(component);
         this.designerHost = (IDesignerHost)this.GetService(typeof(IDesignerHost));
         this.changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
         this.selectionService = (ISelectionService)this.GetService(typeof(ISelectionService));
         // These handlers are detached again in Dispose; they cooperate across the two events only
         // through pendingRemoveControl.
         this.changeService.ComponentRemoving += new ComponentEventHandler(this.OnComponentRemoving);
         this.changeService.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);
      }
      protected override void Dispose(bool disposing) {
         if(disposing) {
            // Removing with new delegate instances still detaches the handlers, because delegate
            // removal compares target and method, not the delegate object.
            this.changeService.ComponentRemoving -= new ComponentEventHandler(this.OnComponentRemoving);
            this.changeService.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
         }
         base.Dispose(disposing);
      }
      private void OnComponentRemoved(object sender, ComponentEventArgs e) {
         // Only the control recorded in OnComponentRemoving completes the pair; removals of any
         // other component pass through without a notification.
         if(e.Component == this.pendingRemoveControl) {
            this.pendingRemoveControl = null;
            this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["Controls"], null, null);
         }
      }
      private void OnComponentRemoving(object sender, ComponentEventArgs e) {
         // Only direct children of the ribbon qualify; non-control components and controls nested
         // deeper raise nothing here.
         if(e.Component is Control && ((Control)e.Component).Parent == this.Control) {
            this.pendingRemoveControl = (Control)e.Component;
            this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["Controls"]);
         }
      }
      //Properties
      public override DesignerVerbCollection Verbs {
         get {
            // The verb list is built once and merged into the base collection on first access;
            // later reads return the same base collection, so the verbs are not added twice.
            if(this.customVerbs == null) {
               this.customVerbs = new DesignerVerbCollection(new DesignerVerb[] {
                  new DesignerVerb("Add Tab",new EventHandler(this.OnAddTab)),
                  new DesignerVerb("Add ToolBar",new EventHandler(this.OnAddToolBar))
               });
               base.Verbs.AddRange(this.customVerbs);
            }
            return base.Verbs;
         }
      }
      /// <summary>
      /// Selects the existing application menu, or creates one when there is none, so a click on
      /// the application button leads to a menu being selected either way.
      /// </summary>
      private void OnApplicationButtonClick() {
         IUIService service = (IUIService)this.GetService(typeof(IUIService));
         if(this.Ribbon.ApplicationMenu != null) {
            selectionService.SetSelectedComponents(new object[] { Ribbon.ApplicationMenu }, SelectionTypes.Replace);
            return;
         }
         OnAddApplicationPopup(null, null);
      }
      private void OnAddApplicationPopup(object sender, EventArgs e) {
         if(this.Ribbon.ApplicationMenu != null) {
            return;
         }
         // Creation, defaults, the property change and the commit form one transaction, so they
         // are undone together; the new menu is selected only after the commit.
         DesignerTransaction transaction = designerHost.CreateTransaction("Add Application Popup");
         ApplicationMenu widget = (ApplicationMenu)DesignerUtilities.CreateWidget(typeof(ApplicationMenu), designerHost);
         ((ComponentDesigner)designerHost.GetDesigner(widget)).OnSetComponentDefaults();
         this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Component)["ApplicationPopup"]);
         this.Ribbon.ApplicationMenu = widget;
         this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Component)["ApplicationPopup"], null, null);
         transaction.Commit();
         selectionService.SetSelectedComponents(new object[] { widget }, SelectionTypes.Replace);
      }
      /// <summary>
      /// Does nothing when the ribbon already has a toolbar, so the verb is harmless after
      /// OnSetComponentDefaults has created one.
      /// </summary>
      private void OnAddToolBar(object sender, EventArgs e) {
         if(this.Ribbon.ToolBar != null) {
            return;
         }
         DesignerTransaction transaction = designerHost.CreateTransaction("Add ToolBar");
         QuickAccessToolBar widget = (QuickAccessToolBar)DesignerUtilities.CreateWidget(typeof(QuickAccessToolBar), designerHost);
         ((ComponentDesigner)designerHost.GetDesigner(widget)).OnSetComponentDefaults();
         this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Component)["QuickAccessToolBar"]);
         this.Ribbon.ToolBar = widget;
         this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Component)["QuickAccessToolBar"], null, null);
         transaction.Commit();
         selectionService.SetSelectedComponents(new object[] { widget }, SelectionTypes.Replace);
      }
      /// <summary>
      /// Walks the tab headers of the ribbon root's tab strip in ribbon client coordinates and
      /// returns the first one whose bounds contain the point, or null when the point is on no tab.
      /// </summary>
      private RibbonTabStripTab GetTabAt(Point position) {
         foreach(RibbonTabStripTab item in ((RibbonRoot)Ribbon.RootWidget).TabStrip.Items) {
            if(item.Bounds.Contains(position)) return item;
         }
         return null;
      }
      //Designer method overrides
      protected override void WndProc(ref Message m) {
         // For this message the item under the cursor is resolved through the control host; a tab
         // header linked to a RibbonTab makes that tab both the ribbon's selected tab and the
         // selected component, and the message is not passed to the base designer.
         if(m.Msg == 0x0204) {
            // Cursor.Position is in screen coordinates, so it is converted to ribbon client space
            // before the hit test.
            Point position = Control.PointToClient(Cursor.Position);
            RibbonTabStripTab tab = ControlHost.GetItemAt(position) as RibbonTabStripTab;
            if(tab != null && tab.RibbonTab != null) {
               Ribbon.SelectedTab = tab.RibbonTab;
               selectionService.SetSelectedComponents(new object[] { tab.RibbonTab }, SelectionTypes.MouseDown | SelectionTypes.Click);
               return;
            }
         }
         base.WndProc(ref m);
      }
      /// <summary>
      /// x and y arrive in screen coordinates. A press on a tab header selects that tab, and a
      /// press on the application button selects or creates the application menu; in both cases the
      /// base drag is not started.
      /// </summary>
      protected override void OnMouseDragBegin(int x, int y) {
         RibbonRoot r = Ribbon.RootWidget as RibbonRoot;
         Point position = Ribbon.PointToClient(new Point(x, y));
         RibbonTabStripTab tab = GetTabAt(position);
         if(tab != null) {
            Ribbon.SelectedTab = tab.RibbonTab;
            selectionService.SetSelectedComponents(new object[] { Ribbon.SelectedTab }, SelectionTypes.Replace);
            return;
         }
         if(r.ApplicationButtonBounds.Contains(position)) {
            OnApplicationButtonClick();
            return;
         }
         base.OnMouseDragBegin(x, y);
      }
      /// <summary>
      /// Applies the same hit tests to the cursor position at release and skips the base handling
      /// when it is over a tab or the application button.
      /// </summary>
      protected override void OnMouseDragEnd(bool cancel) {
         RibbonRoot r = Ribbon.RootWidget as RibbonRoot;
         Point position = Ribbon.PointToClient(Cursor.Position);
         RibbonTabStripTab tab = GetTabAt(position);
         if(tab != null) return;
         if(r.ApplicationButtonBounds.Contains(position)) {
            return;
         }
         base.OnMouseDragEnd(cancel);
      }
      /// <summary>
      /// Shows a hand cursor over tab headers and the application button to mark them as clickable;
      /// elsewhere the base designer picks the cursor.
      /// </summary>
      protected override void OnSetCursor() {
         Point position = Ribbon.PointToClient(Cursor.Position);
         RibbonTabStripTab tab = GetTabAt(position);
         RibbonRoot r = Ribbon.RootWidget as RibbonRoot;
         if(tab != null) {
            Cursor.Current = Cursors.Hand;
            return;
         }
         if(r.ApplicationButtonBounds.Contains(position)) {
            Cursor.Current = Cursors.Hand;
            return;
         }
         base.OnSetCursor();
      }
      /// <summary>
      /// A newly dropped ribbon starts with one selected tab and a quick access toolbar, each
      /// created in its own transaction by the verb handlers.
      /// </summary>
      [Obsolete]
      public override void OnSetComponentDefaults() {
         base.OnSetComponentDefaults();
         OnAddTab(null, null);
         OnAddToolBar(null, null);
      }
      //Properties
      private Zaldaren.Ribbon.Controls.Ribbon Ribbon {
         get {
            return this.Control as Zaldaren.Ribbon.Controls.Ribbon;
         }
      }
      /// <summary>
      /// Tabs have no limit. Each call creates a new RibbonTab component, applies its designer
      /// defaults, adds it to the ribbon's Controls and makes it the selected tab.
      /// </summary>
      private void OnAddTab(object sender, EventArgs e) {
         DesignerTransaction transaction = designerHost.CreateTransaction("Add Tab");
         RibbonTab ribbonTab = (RibbonTab)designerHost.CreateComponent(typeof(RibbonTab));

         ((ComponentDesigner)designerHost.GetDesigner(ribbonTab)).OnSetComponentDefaults();

         this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Component)["Controls"]);
         this.Control.Controls.Add(ribbonTab);
         this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Component)["Controls"], null, null);
         // SelectedTab is changed, with its own notification pair, only when adding the control
         // did not already select the new tab.
         if(this.Ribbon.SelectedTab != ribbonTab) {
            this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Component)["SelectedTab"]);
            this.Ribbon.SelectedTab = ribbonTab;
            this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Component)["SelectedTab"], null, null);
         }
         transaction.Commit();
         selectionService.SetSelectedComponents(new object[] { ribbonTab }, SelectionTypes.Replace);
      }
   }
}
