/*
 * Design-time behaviour for a ribbon gallery that takes over the gallery's expand button area.
 * Hovering that area shows a hand cursor. Clicking it either creates a popup and attaches it to
 * the gallery, or selects the popup already attached. Any other position goes to the base
 * designer. The host and selection services are fetched in Initialize, so the mouse handlers rely
 * on Initialize having run first.
 */
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace Zaldaren.Ribbon.Design
{
    internal class RibbonGalleryDesigner : GalleryDesigner
    {
        private IDesignerHost designerHost;
        private ISelectionService selectionService;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));
        }

        protected internal override void OnSetCursor(Point position)
        {
            if (Gallery.ExpandButtonBounds.Contains(position))
            {
                Cursor.Current = Cursors.Hand;
            }
            else
            {
                base.OnSetCursor(position);
            }
        }

        protected internal override void OnMouseDown(Point position)
        {
            if (Gallery.ExpandButtonBounds.Contains(position))
            {
                // The first click creates the popup; later clicks only select it, so an attached
                // popup is never replaced.
                if (Gallery.PopupWidget == null)
                {
                    AddPopup();
                }
                else
                {
                    selectionService.SetSelectedComponents(new object[] { Gallery.PopupWidget }, SelectionTypes.Click | SelectionTypes.MouseDown);
                }
            }
            else
            {
                base.OnMouseDown(position);
            }
        }

        private void AddPopup()
        {
            // Repeating the caller's check keeps AddPopup from overwriting an existing popup.
            if (Gallery.PopupWidget != null) return;

            // The transaction groups creation and assignment into a single "Add Popup" undo unit.
            DesignerTransaction t = designerHost.CreateTransaction("Add Popup");

            Popup popup = (Popup)DesignerUtilities.CreateWidget(typeof(Popup), designerHost);

            ComponentDesigner popupDesigner = (ComponentDesigner)designerHost.GetDesigner(popup);
            popupDesigner.OnSetComponentDefaults();

            // Raising changing and changed around the assignment lets the host record the
            // PopupWidget change.
            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["PopupWidget"]);
            Gallery.PopupWidget = popup;
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["PopupWidget"], null, null);

            t.Commit();

            // Selecting the new popup shows it to the user straight after it is created.
            selectionService.SetSelectedComponents(new object[] { popup }, SelectionTypes.Replace);
        }

        private RibbonGallery Gallery => Component as RibbonGallery;
    }
}
