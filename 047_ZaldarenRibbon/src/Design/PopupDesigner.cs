/*
 * Designer for a popup that keeps the design-mode display in step with the selection. When the
 * selection moves to this popup or any widget beneath it, RefreshHierarchy opens every popup from
 * this one down to the one holding the selection and hides deeper ones that no longer apply. When
 * the selection leaves, or the popup is being removed, every popup opened here is hidden.
 * displayedMenus works as a stack with the innermost popup at index 0, and setting component
 * defaults adds a Menu to a new popup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Design
{
    internal class PopupDesigner : StripLayoutDesigner
    {
        /// <summary>
        /// Only popups opened by this designer are listed, innermost first, so closing always
        /// proceeds from the inside out.
        /// </summary>
        ArrayList displayedMenus;

        private IDesignerHost designerHost;
        private IComponentChangeService changeService;
        private ISelectionService selectionService;

        public PopupDesigner()
        {
            displayedMenus = new ArrayList();
            DrawArrow = false;
            DrawBorder = false;
            AllowPlaceInStrip = false;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));

            // Both handlers are removed again in Dispose.
            selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
            changeService.ComponentRemoving +=new ComponentEventHandler(OnComponentRemoving);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
                changeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
            }
            base.Dispose(disposing);
        }

        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            AddWidgetCore(typeof(Items.Menuing.Menu));
        }

        void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            // Removing this popup hides everything opened for it.
            if (e.Component==Component && displayedMenus.Count != 0)
            {
                CollapseAllMenus();
            }
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
            bool selectionVisible = false;
            if (selectionService.PrimarySelection is WidgetBase)
            {
                // The popup itself, or any widget whose parent and popup-host links lead back to
                // it, counts as a visible selection.
                selectionVisible = (selectionService.PrimarySelection == PopupWidget || 
                    IsWidgetDescended((WidgetBase)selectionService.PrimarySelection));
            }
            if (displayedMenus.Count != 0 && !selectionVisible)
            {
                CollapseAllMenus();
                return;
            }
            if (selectionVisible)
            {
                RefreshHierarchy();
            }
        }

        private Popup GetPopupFromWidget(WidgetBase widget)
        {
            Popup p = widget.ParentItem as Popup;
            if (p != null)
            {
                return p;
            }
            else if (widget.ParentItem != null)
            {
                return GetPopupFromWidget(widget.ParentItem);
            }
            return null;
        }

        private void RefreshHierarchy()
        {
            // Design-mode popups are owned by the parent control of the root component; without a
            // root control nothing is shown.
            Control designerView = designerHost.RootComponent as Control;
            if (designerView == null)
                return;

            designerView = designerView.Parent;
            Popup popup = selectionService.PrimarySelection as Popup;
            // The target is the selected popup, else the popup of a selected host when it has
            // visible items, else the popup that contains the selected widget.
            if (popup == null)
            {
                IPopupWidgetHost popupHost = selectionService.PrimarySelection as IPopupWidgetHost;
                if (popupHost != null && popupHost.PopupWidget != null && popupHost.PopupWidget.HasVisibleItems)
                {
                    popup = popupHost.PopupWidget;
                }
                else
                {
                    popup = GetPopupFromWidget((WidgetBase)selectionService.PrimarySelection);
                }
            }
            
            // Open popups deeper than the target or its containing popup are hidden first.
            CollapseUntil(popup);

            ArrayList hierarchy = new ArrayList();
            Popup temp = popup;
            // Walking from the target through each host's containing popup and inserting at the
            // front orders the chain outermost first; the target is removed from the end and shown
            // last.
            do
            {
                hierarchy.Insert(0, temp);
                temp = temp.PopupHost != null ? GetPopupFromWidget(temp.PopupHost) : null;
            }
            while (temp != null);

            hierarchy.RemoveAt(hierarchy.Count - 1);
            foreach (Popup p in hierarchy)
            {
                // Only hidden popups are shown, so popups that are already open are not pushed
                // again.
                if (!p.PopupVisible)
                {
                    ShowMenuItem(p, designerView);
                }
            }
            if (!popup.PopupVisible)
            {
                ShowMenuItem(popup, designerView);
            }
        }

        void ShowMenuItem(Popup popup, Control designerView)
        {
            // This designer's own popup opens as the first menu and every other popup as a
            // submenu; both are shown in design mode, owned by designerView, with the service
            // container.
            if (popup == PopupWidget)
            {
                ShowFirstMenu(popup, designerView);
            }
            else
            {
                ShowSubMenu(popup, designerView);
            }
            // Pushing at index 0 keeps the innermost popup first.
            displayedMenus.Insert(0, popup);
        }

        void ShowSubMenu(Popup popup, Control ownerForm)
        {
            IServiceContainer serviceContainer = (IServiceContainer)GetService(typeof(IServiceContainer));
            popup.ShowDesignMode(ownerForm, serviceContainer);
        }

        void ShowFirstMenu(Popup popup, Control ownerForm)
        {
            IServiceContainer serviceContainer = (IServiceContainer)GetService(typeof(IServiceContainer));
            popup.ShowDesignMode(ownerForm, serviceContainer);
        }

        private void CollapseUntil(Popup popup)
        {
            Popup popupToRetainVisible = null;
            if (popup.PopupHost != null)
            {
                popupToRetainVisible = GetPopupFromWidget(popup.PopupHost);
            }
            // Example: with [C, B, A] open and a target whose host sits in B, C is hidden and
            // popping stops at B; if neither the target nor its containing popup comes to the top,
            // every open popup is hidden.
            while (displayedMenus.Count != 0 && (displayedMenus[0] != popup && displayedMenus[0] != popupToRetainVisible))
            {
                HideMenu((Popup)displayedMenus[0]);
                displayedMenus.RemoveAt(0);
            }
        }

        private void CollapseAllMenus()
        {
            while (displayedMenus.Count != 0)
            {
                HideMenu((Popup)displayedMenus[0]);
                displayedMenus.RemoveAt(0);
            }
        }

        void HideMenu(Popup popup)
        {
            popup.HidePopup();
        }

        private bool IsWidgetDescended(WidgetBase widget)
        {
            // A hosted popup is judged by its host item, so nesting through menu items is
            // followed: an item in a popup hosted by an item of this popup leads back here and
            // returns true.
            Popup popup = widget as Popup;
            if (popup!=null && popup.PopupHost != null)
            {
                return IsWidgetDescended(popup.PopupHost);
            }
            if (widget.ParentItem == PopupWidget)
            {
                return true;
            }
            // Reaching a widget with no parent ends the search with false.
            return widget.ParentItem != null && IsWidgetDescended(widget.ParentItem);
        }

        private Popup PopupWidget
        {
            get { return Component as Popup; }
        }
    }
}
