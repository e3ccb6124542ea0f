/*
 * Sets up the ribbon manager component when it is first dropped. It links every
 * SandRibbonControlBase and ContextPopup already in the designer container to this manager. When
 * no Ribbon or no StatusBar exists, it creates the missing one on the root control. Each Manager
 * assignment is wrapped in OnComponentChanging and OnComponentChanged calls on the change service.
 * Initialize must run first, because it caches the host and change service that the other methods
 * use.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon.Design.Controls {
   internal class RibbonManagerDesigner : ComponentDesigner {
      //Fields
      private IDesignerHost designerHost;
      private IComponentChangeService changeService;
      //Methods
      public override void Initialize(IComponent component) {
         base.Initialize(component);
         this.designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
         this.changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
      }
      [Obsolete]
      public override void OnSetComponentDefaults() {
         base.OnSetComponentDefaults();
         bool foundRibbon = false;
         bool foundStatusBar = false;
         //First Try to find an existing ribbon/statusBar
         foreach(object item in designerHost.Container.Components) {
            if(item is IComponent == false) continue;
            SandRibbonControlBase control = item as SandRibbonControlBase;
            // Any control deriving from SandRibbonControlBase is linked, not only Ribbon and
            // StatusBar; the two flags just record which of those two kinds already exist.
            if(control != null) {
               changeService.OnComponentChanging(control, TypeDescriptor.GetProperties(control)["Manager"]);
               control.Manager = this.Manager;
               changeService.OnComponentChanged(control, TypeDescriptor.GetProperties(control)["Manager"], null, null);
            }
            if(control is Zaldaren.Ribbon.Controls.Ribbon) {
               foundRibbon = true;
            }
            if(control is Zaldaren.Ribbon.Controls.StatusBar) {
               foundStatusBar = true;
            }
         }
         // Context popups are linked in a second pass over the same container.
         foreach(object item in designerHost.Container.Components) {
            if(item is IComponent == false) continue;
            ContextPopup control = item as ContextPopup;
            if(control != null) {
               changeService.OnComponentChanging(control, TypeDescriptor.GetProperties(control)["Manager"]);
               control.Manager = this.Manager;
               changeService.OnComponentChanged(control, TypeDescriptor.GetProperties(control)["Manager"], null, null);
            }
         }
         Control rootControl;
         if(foundRibbon == false) {
            // A control is created only when the root component is a Control; otherwise nothing is
            // added.
            rootControl = designerHost.RootComponent as Control;
            if(rootControl != null) {
               this.CreateRibbonControl(rootControl, typeof(Zaldaren.Ribbon.Controls.Ribbon));
            }
         }
         if(foundStatusBar == false) {
            rootControl = designerHost.RootComponent as Control;
            if(rootControl != null) {
               this.CreateRibbonControl(rootControl, typeof(Zaldaren.Ribbon.Controls.StatusBar));
            }
         }
      }
      /// <summary>
      /// Runs in one named transaction, for example "Create StatusBar". The new control's designer
      /// defaults are applied before linking, so child tabs created by those defaults are linked to
      /// the manager too.
      /// </summary>
      private void CreateRibbonControl(Control rootControl, Type controlType) {
         DesignerTransaction transaction = designerHost.CreateTransaction("Create " + controlType.Name);
         SandRibbonControlBase ribbonControl = (SandRibbonControlBase)designerHost.CreateComponent(controlType);

         ((ComponentDesigner)designerHost.GetDesigner(ribbonControl)).OnSetComponentDefaults();
         changeService.OnComponentChanging(ribbonControl, TypeDescriptor.GetProperties(ribbonControl)["Manager"]);
         ribbonControl.Manager = this.Manager;
         changeService.OnComponentChanged(ribbonControl, TypeDescriptor.GetProperties(ribbonControl)["Manager"], null, null);

         // The foreach casts every child control to RibbonTab, so this step expects the new
         // control's children to be tabs.
         foreach(RibbonTab tab in ribbonControl.Controls) {
            changeService.OnComponentChanging(tab, TypeDescriptor.GetProperties(tab)["Manager"]);
            tab.Manager = this.Manager;
            changeService.OnComponentChanged(tab, TypeDescriptor.GetProperties(tab)["Manager"], null, null);
         }

         changeService.OnComponentChanging(rootControl, TypeDescriptor.GetProperties(rootControl)["Controls"]);
         rootControl.Controls.Add(ribbonControl);
         // SendToBack moves the new control behind the controls already on the root.
         ribbonControl.SendToBack();
         changeService.OnComponentChanged(rootControl, TypeDescriptor.GetProperties(rootControl)["Controls"], null, null);
         transaction.Commit();
      }
      //Properties
      private RibbonManager Manager {
         get {
            return this.Component as RibbonManager;
         }
      }
   }
}
