/*
 * A generic popup that hosts a gallery of T buttons, whose content comes from a gallery context of
 * type C. The gallery is created in InitializeComponent and added as the popup's only item. Before
 * every showing, PopulateGallery asks the context to create items; it passes the popup itself, so
 * the context can call ClearItems, AddHeading and AddItem. Selection is reported through
 * NotifyItemSelected, which raises ItemSelected. The popup owns the gallery and disposes it when
 * the popup is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public partial class RibbonPopup<T, I, C> : Zaldaren.Windows.Forms.Ribbon.RibbonPopup, IGallery<T>, IGalleryEvents<T>
        where T : RibbonGalleryButton<I> where I:IRibbonGalleryButtonContent
                     where C : IGalleryContext < T>, new()
    { 
        /// <summary>
        /// This event is raised only through NotifyItemSelected. It carries the popup and the
        /// selected item.
        /// </summary>
        public event GenericEventHandler<RibbonPopup<T, I, C>, T> ItemSelected;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void OnItemSelected(T item)
        {
            if (ItemSelected != null)
                ItemSelected(this, item);
        }

        /// <summary>
        /// This is the public way for gallery items or contexts to report a selection.
        /// </summary>
        public void NotifyItemSelected(T item)
        {
            OnItemSelected(item);
        }

        RibbonPopupGallery gallery;
        C galleryContext;

        public RibbonPopup(Guid selectionId)
        {
            InitializeComponent();
        }

        public RibbonPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This method is virtual and runs from the constructors, so an override executes before
        /// the derived constructor's body and cannot rely on fields set there.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            HideAnimation = PopupAnimation.None;

            gallery = new RibbonPopupGallery();
            Items.Add(gallery);
            SetViewPortSize();


            this.ResizableGallery = gallery;
            this.ResizeType = PopupResizeType.None;
        }

        /// <summary>
        /// This method is called during InitializeComponent and fixes the gallery viewport at
        /// 284x378. Overriding it changes that size.
        /// </summary>
        public virtual void SetViewPortSize()
        {
            gallery.ViewportSize = new Size(284, 378);
        }



        public RibbonPopupGallery Gallery => gallery;

        protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);

            PopulateGallery();
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && gallery != null)
            {
                gallery.Dispose();
                gallery = null;
            }
        }

        /// <summary>
        /// Each item is disposed, working from the end, before the collection is emptied, so items
        /// removed here are not reused.
        /// </summary>
        public void ClearItems()
        {
            for (int i = gallery.Items.Count - 1; i >= 0; i--)
            {
                gallery.Items[i].Dispose();
            }
            gallery.Items.Clear();
        }

        public void AddHeading(string heading)
        {
            gallery.Items.Add(new RibbonPopupHeading(heading));
        }


        public void AddItem(T item)
        {
            gallery.Items.Add(item);
        }

        /// <summary>
        /// Fills the popup's gallery from its context (made on first use); the context is told
        /// whether the gallery is empty, so it can tell a first fill from a refill.
        /// </summary>
        private void PopulateGallery()
        {
            galleryContext ??= new C();
            galleryContext.CreateItems(this, GalleryLoadReason.Popup, gallery.Items.Count == 0);
        }

    }
}
