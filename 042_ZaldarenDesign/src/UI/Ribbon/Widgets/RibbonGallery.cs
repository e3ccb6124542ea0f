using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// RibbonGallery class.
    /// </summary>
    /// <typeparam name="T">Generic type T must derive from Zaldaren.Windows.Forms.Ribbon.RibbonGalleryButton containing type I</typeparam>
    /// <typeparam name="I">Generic Type I must derive from Zaldaren.Windows.Forms.Ribbon.IRibbonGalleryButtonContent</typeparam>
    /// <typeparam name="C">Generic Type C must derive from IGalleryContext with a default Ctor.</typeparam>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonGallery" />
    /// <seealso cref="IGallery{T}" />
    /// <seealso cref="IGalleryEvents{T}" />
    public partial class RibbonGallery<T, I, C> : RibbonGallery, IGallery<T>, IGalleryEvents<T>
       where T : RibbonGalleryButton<I>
       where I : IRibbonGalleryButtonContent
       where C : IGalleryContext<T>, new()
    {
        /// <summary>
        /// The gallery context
        /// </summary>
        private C galleryContext;

        /// <summary>
        /// Has a context menu that allows the user to do things like modify the inserted shape, set as default etc.
        /// </summary>
        private RibbonMenu contextmenu;

        /// <summary>
        /// The object ID
        /// </summary>
        private readonly Guid id = Guid.NewGuid();

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGallery{T,I,C}"/> class.
        /// </summary>
        public RibbonGallery()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public Guid Id => id;

        /// <summary>
        /// Sets the view port size.
        /// </summary>
        public virtual void SetViewPortSize()
        {
        }

        /// <summary>
        /// Shrink the gallery
        /// </summary>
        public override void Shrink()
        {
            base.Shrink();
            // The in-ribbon width is 176 minus a 5-pixel margin. It matches the initial size set
            // in InitializeComponent.
            ViewportSize = new Size(176 - 5, 56);
        }

        /// <summary>
        /// Expands the gallery to the specified width
        /// </summary>
        public override bool Expand(int extraSpace)
        {
            // Widens to 400 minus 5 only when at least 224 extra pixels are offered. Otherwise the
            // gallery reports that it did not grow.
            if (extraSpace >= 224)
            {
                ViewportSize = new Size(400 - 5, 56);
                return true;
            }

            return false;
        }

        protected virtual void InitializeComponent()
        {
            Stretch = false;
            ViewportSize = new Size(176 - 5, 56);

            contextmenu = new RibbonMenu
            {
                Stretch = false
            };

            RibbonMenuItem apply = new RibbonMenuItem("&Apply");
            apply.Activate += applymenuitem_Activate;
            contextmenu.Items.Add(apply);

            RibbonMenuItem savedefault = new RibbonMenuItem("Set as &Default Shape");
            savedefault.Activate += setasdefaultmenuitem_Activate;
            contextmenu.Items.Add(savedefault);

            RibbonContextPopup contextpop = new RibbonContextPopup();
            contextpop.Items.Add(contextmenu);
            contextpop.BeforePopup += contextpopup_BeforePopup;

            ContextPopup = contextpop;

            LoadItems();

            PopupWidget = new RibbonPopup<T, I, C>();
            (PopupWidget as RibbonPopup<T, I, C>).ItemSelected += RibbonGallery_ItemSelected;
        }

        /// <summary>
        /// The items are copied before Clear so each one can be disposed after it leaves the
        /// collection. Items that are not disposable would throw here because of the IDisposable
        /// cast in the loop.
        /// </summary>
        public void ClearItems()
        {
            if (Items.Count > 0)
            {
                WidgetBase[] items = new WidgetBase[Items.Count];
                Items.CopyTo(items, 0);
                Items.Clear();
                foreach (IDisposable item in items)
                {
                    item?.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds the heading.
        /// </summary>
        /// <param name="heading">The heading.</param>
        public void AddHeading(string heading)
        {
            Items.Add(new RibbonPopupHeading(heading));
        }

        /// <summary>
        /// Adds the item.
        /// Called by the the gallery context.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddItem(T item)
        {
            Items.Add(item);
        }

        public RibbonMenu ContextMenu => contextmenu;

        /// <summary>
        /// Handles the ItemSelected event of the RibbonGallery control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The selected item.</param>
        private void RibbonGallery_ItemSelected(RibbonPopup<T, I, C> sender, T args)
        {
            NotifyItemSelected(args);
        }

        /// <summary>
        /// Reloads the items, then marks as Current only the first button whose Id matches the
        /// context's selected id. Any later duplicates stay unmarked.
        /// </summary>
        public void UpdateSelection()
        {
            LoadItems();
            bool highlighted = false;

            foreach (WidgetBase item in this.Items)
            {
                if (item is RibbonGalleryButton)
                {
                    RibbonGalleryButton<I> galleryitem = item as RibbonGalleryButton<I>;


                    if (!highlighted && galleryitem != null && galleryitem.Id == galleryContext.SelectedItemId)
                    {
                        galleryitem.Current = true;
                        highlighted = true;
                    }
                    else if (galleryitem != null)
                    {
                        galleryitem.Current = false;
                    }
                }
            }
        }


        public event GenericEventHandler<RibbonGallery<T, I, C>, T> ItemSelected;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void OnItemSelected(T item)
        {
            if (ItemSelected != null)
                ItemSelected(this, item);
        }


        /// <summary>
        /// Selecting from the popup reloads and re-marks the gallery before raising ItemSelected.
        /// </summary>
        public void SetSelectedItem(T item)
        {
            UpdateSelection();
            item.ScrollIntoView();
            InvalidateDrawing();
        }

        public void NotifyItemSelected(T item)
        {
            this.SetSelectedItem(item);
            OnItemSelected(item);
        }

        /// <summary>
        /// The context menu is disposed here, and the field is cleared so a second Dispose call
        /// skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && contextmenu != null)
            {
                contextmenu.Dispose();
                contextmenu = null;
            }
        }

        private void setasdefaultmenuitem_Activate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the gallery from its context (made on first use); the context is told whether the
        /// gallery is empty, so it can tell a first fill from a refill.
        /// </summary>
        private void LoadItems()
        {
            galleryContext ??= new C();
            galleryContext.CreateItems(this, GalleryLoadReason.Gallery, Items.Count == 0);
        }

        /// <summary>
        /// The context menu's Apply: selects the item the pointer is on, as a click on it does.
        /// </summary>
        private void applymenuitem_Activate(object sender, EventArgs e)
        {
            if (HotItem is T item)
            {
                NotifyItemSelected(item);
            }
        }

        /// <summary>
        /// Opening the context menu cancels any live preview the hover started.
        /// </summary>
        private void contextpopup_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            LivePreview.CancelLivePreview();
        }
    }
}
