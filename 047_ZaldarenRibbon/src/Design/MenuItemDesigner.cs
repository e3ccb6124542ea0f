/*
 * Designer for a menu item that makes the item's popup a design-time component. Initialize caches
 * the host, change and selection services, then sites the popup in the nested container under the
 * name "Popup" unless it is already there. The popup is also reported as the associated component,
 * so copies gathered through associated components carry it along. An "Add Child Menu" verb
 * creates a Menu, appends it to the item's Items inside one designer transaction with change
 * notifications, and then selects it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon.Design
{
    internal class MenuItemDesigner : WidgetDesigner
    {
        private DesignerVerbCollection customVerbs;

        private IDesignerHost designerHost;
        private IComponentChangeService changeService;
        private ISelectionService selectionService;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            AddPopup();
        }

        private void AddPopup()
        {
            // Without a nested container service nothing is sited, and the popup stays off the
            // design surface.
            INestedContainer nestedContainer = (INestedContainer)GetService(typeof(INestedContainer));
            if (nestedContainer != null)
            {
                Popup popup = ((IPopupWidgetHost)MenuItem).PopupWidget;
                bool isInContainer = false;
                // The scan keeps the popup from being added to the nested container a second time.
                for (int i = 0; i < nestedContainer.Components.Count; i++)
                {
                    if (nestedContainer.Components[i] == popup)
                    {
                        isInContainer = true;
                        break;
                    }
                }
                if (!isInContainer)
                {
                    nestedContainer.Add(popup, "Popup");
                }
            }
        }

        public override ICollection AssociatedComponents
        {
            get
            {
                return new object[] { ((IPopupWidgetHost)MenuItem).PopupWidget };
            }
        }

        internal protected override bool OnDraggingWidgetsOver(WidgetBase[] widgets, System.Drawing.Point position)
        {
            // Only items that show a submenu indicator take the selection when widgets are dragged
            // over them; the base result still decides whether the drop is accepted.
            if (MenuItem.ShowSubMenuIndicator)
            {
                selectionService.SetSelectedComponents(new object[] { MenuItem }, SelectionTypes.Replace);
            }
            return base.OnDraggingWidgetsOver(widgets, position);
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The verb list is built once, so the custom verb is not appended to the base
                // collection on every read.
                if (customVerbs==null)
                {
                    customVerbs = new DesignerVerbCollection();
                    customVerbs.Add(new TypeDesignerVerb("Add Child Menu", typeof(Items.Menuing.Menu), OnAddChildMenu));
                    base.Verbs.AddRange(customVerbs);
                }
                return base.Verbs;
            }
        }

        private void OnAddChildMenu(object sender, EventArgs e)
        {
            TypeDesignerVerb verb = (TypeDesignerVerb)sender;
            // The verb carries the widget type, so this one handler creates whatever type the verb
            // names.
            AddWidgetCore(verb.Type);
        }

        protected void AddWidgetCore(Type widgetType)
        {
            // The transaction groups creation, defaults and insertion into one undoable step.
            DesignerTransaction transaction = designerHost.CreateTransaction("Add " + widgetType.Name);
            WidgetBase widget = DesignerUtilities.CreateWidget(widgetType, designerHost);
            ((ComponentDesigner)designerHost.GetDesigner(widget)).OnSetComponentDefaults();

            // Changing and changed on the Items property bracket the insertion so the change
            // service records it.
            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Items"]);
            MenuItem.Items.Add(widget);
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Items"], null, null);
            transaction.Commit();
            // Unlike ParentWidgetDesigner.AddWidgetCore, this makes the new child the selection.
            selectionService.SetSelectedComponents(new object[] { widget });
        }

        private Items.Menuing.MenuItem MenuItem
        {
            get { return Component as Items.Menuing.MenuItem; }
        }
    }
}
