/*
 * Base for the insert popups. The constructor adds one gallery, sizes its viewport from the
 * subclass's DefaultPopupSize and makes it the resizable gallery with the subclass's resize type.
 * Each time the popup is about to open, the gallery is emptied and refilled from
 * GetGalleryButtons. SetupGallery runs from the base constructor, so overrides and the abstract
 * properties must not depend on subclass fields assigned in a constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [ToolboxItem(false)]
    public abstract class InsertControlsRibbonPopup : RibbonPopup
    {
        private RibbonPopupGallery gallery;

        protected InsertControlsRibbonPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            HideAnimation = PopupAnimation.Fade;
            SetupGallery();
        }

        protected virtual void SetupGallery()
        {
            gallery = new RibbonPopupGallery();
            Items.Add(gallery);
            gallery.ViewportSize = DefaultPopupSize;
            ResizableGallery = gallery;
            ResizeType = PopupResizeType;
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            PopulateGallery();
        }

        private void PopulateGallery()
        {
            // Clearing first stops items from piling up across openings, because GetGalleryButtons
            // returns fresh objects on every call.
            gallery.Items.Clear();
            foreach (WidgetBase widget in GetGalleryButtons())
            {
                gallery.Items.Add(widget);
            }
        }

        protected abstract Size DefaultPopupSize { get; }

        protected abstract PopupResizeType PopupResizeType { get; }

        protected abstract IEnumerable<WidgetBase> GetGalleryButtons();

        public RibbonPopupGallery Gallery
        {
            get { return gallery; }
        }
    }
}
