/*
 * Popup offering the background style gallery plus format and reset commands, turning gallery
 * choices into BackgroundStyleSelected events. The style list is loaded once into a static cache
 * shared by all instances. Each opening refills the gallery only when the hash of the current
 * theme colors has changed. It then marks the button matching the formatter's current style.
 * Button selection and both context menu items all go through NotifyBackgroundStyleSelected, and
 * the context items cancel live preview first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    [ToolboxItem(false)]
    public sealed class BackgroundStylesRibbonPopup : RibbonPopup
    {
        private RibbonPopupGallery gallery;
        private RibbonMenu menu;
        private RibbonContextPopup contextpopup;
        private RibbonMenu contextmenu;
        /// <summary>
        /// Hash of the theme colors the current buttons were built under; 0 before the first fill.
        /// </summary>
        private int themecolorshash;
        /// <summary>
        /// Filled on first access of the BackgroundStyles property and shared by every popup
        /// instance.
        /// </summary>
        private static BackgroundStyles backgroundstyles;
        private readonly BackgroundStyleContext context;

        private void InitializeComponent()
        {
            this.gallery = new RibbonPopupGallery();

            this.Items.Add(gallery);
            gallery.ViewportSize = new Size(322, 188);
            this.ResizableGallery = gallery;
            this.ResizeType = PopupResizeType.BothDirections;

            this.contextmenu = new RibbonMenu { Stretch = false };
            RibbonMenuItem menuItem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToAllSlides);
            menuItem.Activate += applytoall_Activate;
            contextmenu.Items.Add(menuItem);

            RibbonMenuItem apply = new RibbonMenuItem(StockResources.GetString("ApplyToSelectedSlides"));
            apply.Activate += applytoselected_Activate;
            contextmenu.Items.Add(apply);

            this.contextpopup = new RibbonContextPopup();
            this.contextpopup.Items.Add(this.contextmenu);

            this.gallery.ContextPopup = contextpopup;

            this.menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("FormatBackgroundStyle"), ""));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("ResetSlideBackground"), ""));

            this.Items.Add(menu);
        }

        public RibbonPopupGallery Gallery
        {
            get { return gallery; }
        }

        public RibbonMenu Menu
        {
            get { return menu; }
        }

        public RibbonContextPopup ContextPopup
        {
            get { return contextpopup; }
        }

        public RibbonMenu ContextMenu
        {
            get { return contextmenu; }
        }

        public event BackgroundStyleEventHandler BackgroundStyleSelected;

        /// <summary>
        /// Handlers receive null as the sender, so they must rely on the event data to find the
        /// chosen style.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnBackgroundStyleSelected(BackgroundStyleEventArgs e)
        {
            if (BackgroundStyleSelected != null)
                BackgroundStyleSelected(null, e);
        }

        /// <summary>
        /// Common entry point for the gallery buttons and the context menu handlers.
        /// </summary>
        internal void NotifyBackgroundStyleSelected(IBackgroundStyle backgroundStyle, bool applyToAll)
        {
            this.OnBackgroundStyleSelected(new BackgroundStyleEventArgs(backgroundStyle, applyToAll));
        }


        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {

            base.OnBeforePopup(e);

            PopulateGallery();
        }

        public void PopulateGallery()
        {
            // If the theme changed since the last opening, the hash differs and all buttons are
            // cleared; the empty gallery is then refilled with new buttons whose thumbnails render
            // afresh, while an unchanged hash keeps the existing buttons.
            int currenthash = ProjectProvider.CurrentThemeColors.GetHashCode();
            if (this.themecolorshash != currenthash)
                this.gallery.Items.Clear();

            if (this.gallery.Items.Count == 0)
            {
                // A wait cursor shows while one button is created per loaded style.
                using (new WaitCursor())
                {
                    foreach (IBackgroundStyle backgroundStyle in BackgroundStyles.Styles)
                    {
                        gallery.Items.Add(new BackgroundStyleGalleryButton(this, backgroundStyle));
                    }
                }
            }

            themecolorshash = currenthash;
            // The style the formatter currently applies; it is compared by reference below, since
            // both sides are typed as IBackgroundStyle.
            var backgroundStyles = FormatterContext.BackgroundStyle;

            bool selected = false;
            foreach (var item in this.gallery.Items)
            {
                BackgroundStyleGalleryButton bg = item as BackgroundStyleGalleryButton;
                if (bg != null)
                {
                    // Only the first matching button is marked current and every other one is
                    // cleared, so at most one button is current even if a style appears twice.
                    if (selected == false && bg.BackgroundStyle == backgroundStyles)
                    {
                        bg.Current = true;
                        selected = true;
                    }
                    else
                    {
                        bg.Current = false;
                    }
                }
            }

        }

        /// <summary>
        /// Lazily loads the style list; once loaded it is kept for the rest of the process and
        /// never reloaded.
        /// </summary>
        internal static BackgroundStyles BackgroundStyles
        {
            get
            {
                if (backgroundstyles == null)
                    backgroundstyles = BackgroundStyles.Load();
                return backgroundstyles;
            }
        }

        public BackgroundStyleContext Context
        {
            get { return context; }
        }

        public BackgroundStylesRibbonPopup(BackgroundStyleContext context)
        {
            this.context = context;
            InitializeComponent();
        }

        /// <summary>
        /// The base is disposed first, then each owned part, with fields nulled so repeated calls
        /// do nothing further.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (this.gallery != null)
                {
                    gallery.Dispose();
                    gallery = null;
                }

                if (this.menu != null)
                {
                    menu.Dispose();
                    menu = null;
                }

                if (this.contextmenu != null)
                {
                    contextmenu.Dispose();
                    contextmenu = null;
                }

                if (this.contextpopup != null)
                {
                    contextpopup.Dispose();
                    contextpopup = null;
                }
            }
        }

        /// <summary>
        /// Cancels live preview, then targets the widget the context popup was opened on; nothing
        /// happens if that widget is not a background style button.
        /// </summary>
        private void applytoall_Activate(object sender, EventArgs e)
        {
            LivePreview.CancelLivePreview();
            BackgroundStyleGalleryButton glary = ContextPopup.Widget as BackgroundStyleGalleryButton;
            if (glary != null)
                NotifyBackgroundStyleSelected(glary.BackgroundStyle, true);
        }

        /// <summary>
        /// Same as the apply-to-all handler, but reports applyToAll as false.
        /// </summary>
        private void applytoselected_Activate(object sender, EventArgs e)
        {
            LivePreview.CancelLivePreview();
            BackgroundStyleGalleryButton glary = ContextPopup.Widget as BackgroundStyleGalleryButton;
            if (glary != null)
                NotifyBackgroundStyleSelected(glary.BackgroundStyle, false);
        }
    }
}
