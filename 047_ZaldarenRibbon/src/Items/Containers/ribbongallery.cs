using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Resources;
using System.Security.Permissions;
using Zaldaren.Ribbon.Controls;
using static Zaldaren.Ribbon.Controls.RibbonManager;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items.Specialized;

namespace Zaldaren.Ribbon.Items.Containers{
    /// <summary>
    /// A gallery which has an expand button to show a selection of items in a <see cref="Popup"/>.
    /// </summary>
    [Description("Gallery")]
    [Designer(typeof(RibbonGalleryDesigner))]
    public class RibbonGallery : Gallery, IPopupWidgetHost, IPersistableItem
    {
        #region Fields
    
        /// <summary>
        /// Defines the size of the expand button at the bottom right of the gallery.
        /// </summary>
        internal const int BUTTONWIDTH = 15;
        internal const int BUTTONHEIGHT = 20;
    
        /// <summary>
        /// Defines the button used to expand the gallery.
        /// </summary>
        private ScrollButton expandButton;
        /// <summary>
        /// Holds a value indicating whether the gallery merges into its popup.
        /// </summary>
        private bool mergeIntoPopup;
    
        /// <summary>
        /// Default popup viewport size; it matches the DefaultValue "217,250" on PopupViewportSize,
        /// so the two must change together or the designer will serialize the default as a change.
        /// </summary>
        private Size popupViewportSize = new Size(217, 250);
        /// <summary>
        /// Holds a value indicating whether the gallery can be resized by the user.
        /// </summary>
        private bool allowResize = true;
    
        /// <summary>
        /// Only copied onto a popup's ResizeType when the gallery is merged into an existing
        /// PopupWidget and AllowResize is true; popups built by CreateGalleryPopup keep their own
        /// resize type.
        /// </summary>
        private PopupResizeType resizeType = PopupResizeType.BothDirections;
    
        /// <summary>
        /// Defines the fake size to simulate when placed in chevron.
        /// </summary>
        private Size temporarySize;
        /// <summary>
        /// Defines the image used by the gallery when placed in the chevron.
        /// </summary>
        private Image temporaryImage;
    
        #endregion
    
        #region Ctor
    
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGallery"/> class.
        /// </summary>
        public RibbonGallery()
        {
            // The expand button is created once and reused. It holds the PopupWidget, so
            // PopupWidget is null until a popup is assigned.
            expandButton = new GalleryExpandButton(this);
            expandButton.ScrollBarType = ScrollBarType.Simple;
            expandButton.SetParent(this);
            // Both the expand button and the scroll bar use the simple style so that they draw as
            // one stacked column at the right edge.
            this.ScrollBar.ScrollBarType = ScrollBarType.Simple;
        }
        #endregion
    
        #region Public
    
        #region Public Properties
    
        /// <summary>
        /// Gets or sets the underlying popup widget.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(typeof(Popup), null)]
        public Popup PopupWidget
        {
            get
            {
                return expandButton.PopupWidget;
            }
            set
            {
                expandButton.PopupWidget = value;
                this.OnPropertiesChanged(EventArgs.Empty);
            }
        }
    
        /// <summary>
        /// Gets the scroll bar and the expand button which are associated to this widget.
        /// </summary>
        protected internal override WidgetBase[] ExtraItems
        {
            get
            {
                return new WidgetBase[] { ScrollBar, expandButton };
            }
        }
    
        #endregion
    
        #region IPersistable Implementation
    
        /// <summary>
        /// Writes only the popup size, which may have been changed by the user resizing the popup.
        /// Size is converted with the given culture, so SetState must be called with a compatible
        /// culture to parse it back.
        /// </summary>
        void IPersistableItem.GetState(XmlTextWriter writer, CultureInfo cultureInfo)
        {
            // persist stuff here instead of the RibbonPersist object
            // this is because it is easier to deal with the special cases of saving 
            // all in one class
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
            writer.WriteAttributeString("PopupSize", converter.ConvertToString(null, cultureInfo, this.PopupViewportSize));
        }
    
        /// <summary>
        /// A missing PopupSize attribute leaves the current size unchanged. A stored size with zero
        /// or negative width or height makes the PopupViewportSize setter throw.
        /// </summary>
        void IPersistableItem.SetState(System.Xml.XmlNode stateNode, CultureInfo cultureInfo)
        {
            // restore stuff here instead of the RibbonPersist object
            // this is because it is easier to deal with the special cases of restoring 
            // all in one class
            if (stateNode.Attributes["PopupSize"] != null)
            {
                TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));
                this.PopupViewportSize = (Size)sizeConverter.ConvertFromString(null, cultureInfo, stateNode.Attributes["PopupSize"].Value);
            }
        }
    
        #endregion
    
        #endregion
    
        #region Protected
    
        #region Protected Methods
    
        /// <summary>
        /// Draws the specified context.
        /// </summary>
        internal override void Draw(RenderingContext context)
        {
            // While the items are moved into a popup, the gallery paints the snapshot taken in
            // EnterTemporaryState so that it does not appear empty in place.
            if (temporaryImage != null)
            {
                context.Graphics.DrawImage(temporaryImage, this.Bounds);
            }
            else
            {
                base.Draw(context);
            }
        }
    
        /// <summary>
        /// Captures the current size and appearance of the gallery while its items are moved elsewhere.
        /// </summary>
        private void EnterTemporaryState()
        {
            // Keeps the desired size without padding; MeasureCore returns it while the items are
            // gone, so layout does not shrink the empty gallery. For example, a desired size of
            // 200x60 with 4 pixels of horizontal and 2 of vertical padding gives 196x58.
            temporarySize = this.DesiredSize;
            temporarySize.Width -= this.Padding.Horizontal;
            temporarySize.Height -= this.Padding.Vertical;
            // The snapshot is taken before TemporaryGalleryState clears Items, because afterwards
            // base.Draw would render an empty gallery. A zero width or height in Bounds makes the
            // Bitmap constructor throw.
            temporaryImage = new Bitmap(this.Bounds.Width, this.Bounds.Height);
            using (Graphics graphics = Graphics.FromImage(temporaryImage))
            {
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                // Moves drawing from control coordinates into the bitmap's origin, so Bounds.Left
                // and Bounds.Top map to pixel (0,0).
                graphics.TranslateTransform(-this.Bounds.Left, -this.Bounds.Top);
                using (RenderingContext imageContext = HostControl.CreateRenderingContext(graphics))
                {
                    base.Draw(imageContext);
                }
            }
        }
    
        /// <summary>
        /// Releases the captured size and appearance of the gallery.
        /// </summary>
        private void LeaveTemporaryState()
        {
            temporarySize = Size.Empty;
            if (temporaryImage != null)
            {
                temporaryImage.Dispose();
                temporaryImage = null;
            }
        }
    
        /// <summary>
        /// Fakes the desired size when in the chevron.
        /// </summary>
        /// <param name="context">Rendering Context for the Ribbon.</param>
        /// <returns>Size of the Widget</returns>
        protected override Size MeasureCore(RenderingContext context)
        {
            // Size.Empty marks the normal state. The fake size is returned only while the items
            // are in a popup.
            if (temporarySize != Size.Empty)
            {
                return temporarySize;
            }
            return base.MeasureCore(context);
        }
    
        /// <summary>
        /// Performs the layout operation on the <see cref="RibbonGallery"/> widget.
        /// </summary>
        protected override void LayoutCore()
        {
            base.LayoutCore();
            Rectangle bounds = this.ScrollBarBounds;
            // Places the expand button directly below the shortened scroll bar, overlapping it by
            // one pixel so that their borders share a line, and stretches it down to the gallery's
            // bottom edge.
            bounds.Y = bounds.Bottom - 1;
            bounds.Height = this.Bounds.Bottom - bounds.Y;
            expandButton.Layout(bounds);
        }
    
        protected internal override System.Type ShortcutBindingType
        {
            get
            {
                return typeof(GalleryShortcutBinding);
            }
        }
    
        /// <summary>
        /// Shows the drop down.
        /// </summary>
        /// <param name="keyboard">if set to <c>true</c> [keyboard].</param>
        protected virtual WidgetBase ShowDropDown(bool keyboard)
        {
            // With no popup assigned, a throwaway popup is built for this showing only and then
            // disposed.
            if (PopupWidget != null)
            {
                if (MergeIntoPopup)
                {
                    // Disposal order matters. The floating gallery is disposed first, which writes
                    // the user's resized viewport back and detaches the items from itself. Then
                    // the state is disposed and returns the items and the original popup to this
                    // gallery.
                    using (TemporaryGalleryState state = new TemporaryGalleryState(this))
                    {
                        using (Gallery floatingGallery = CreateFloatingGallery(state))
                        {
                            MergeGalleryIntoPopup(floatingGallery);
                            // The popup is shown inside the using blocks, so ShowParented must
                            // return before the items are restored; the items return only after it
                            // comes back.
                            return ShowPopupWidgetWithMinimums(keyboard);
                        }
                    }
                }
                else
                {
                    return ShowPopupWidgetWithMinimums(keyboard);
                }
            }
            else
            {
                return ShowFakePopupWidget(keyboard);
            }
        }
    
        private void MergeGalleryIntoPopup(Gallery floatingGallery)
        {
            // Index 0 makes the floating gallery the popup's first item. The PopupViewportSize
            // setter relies on that position to resize the open gallery.
            PopupWidget.Items.Insert(0, floatingGallery);
            if (AllowResize)
            {
                PopupWidget.ResizableGallery = floatingGallery;
                PopupWidget.ResizeType = this.ResizeType;
            }
        }
    
        private WidgetBase ShowPopupWidgetWithMinimums(bool keyboard)
        {
            // The popup's minimum viewport is temporarily raised so that it is never smaller than
            // the in-place gallery's viewport, then put back so that the value set on the popup
            // itself is kept.
            Size minSize = PopupWidget.MinimumViewportSize;
            minSize.Width = Math.Max(minSize.Width, ViewportBounds.Width);
            minSize.Height = Math.Max(minSize.Height, ViewportBounds.Height);
            Size oldSize = PopupWidget.MinimumViewportSize;
            PopupWidget.MinimumViewportSize = minSize;
            WidgetBase r = PopupWidget.ShowParented(keyboard);
            PopupWidget.MinimumViewportSize = oldSize;
            return r;
        }
    
        /// <summary>
        /// PopupWidget is pointed at the throwaway popup while it is shown; TemporaryGalleryState
        /// saved the previous value (null) and restores it on dispose.
        /// </summary>
        private WidgetBase ShowFakePopupWidget(bool keyboard)
        {
            using (TemporaryGalleryState state = new TemporaryGalleryState(this))
            {
                using (Popup popup = CreateGalleryPopup(state))
                {
                    PopupWidget = popup;
                    return ShowPopupWidgetWithMinimums(keyboard);
                }
            }
        }
    
        private Popup CreateGalleryPopup(TemporaryGalleryState state)
        {
            Popup popup = new Popup();
            Gallery popupGallery = CreateFloatingGallery(state);
            popup.Items.Add(popupGallery);
            if (AllowResize)
            {
                popup.ResizableGallery = popupGallery;
            }
            return popup;
        }
    
        private Gallery CreateFloatingGallery(TemporaryGalleryState state)
        {
            // The floating gallery starts at the stored PopupViewportSize and, when disposed,
            // writes its viewport size back to this gallery. That is how a resize in the popup is
            // remembered.
            TemporaryGallery popupGallery = new TemporaryGallery(this);
            popupGallery.Items.AddRange(state.Items);
            return popupGallery;
        }
    
        /// <summary>
        /// Determines whether each item begins a new group. Override to customize the behavior.
        /// </summary>
        /// <param name="item">Item being considered.</param>
        /// <param name="previousItem">Previous item in the list.</param>
        /// <returns>True if the gallery begins a new group.</returns>
        protected override bool BeginsNewGroup(WidgetBase item, WidgetBase previousItem)
        {
            // The in-place gallery never shows group breaks.
            return false;
        }
    
        /// <summary>
        /// Draws the background.
        /// </summary>
        protected override void DrawBackground(RenderingContext context)
        {
            context.Renderer.DrawGalleryBackground(context, this.Bounds, true, true);
        }
    
        /// <summary>
        /// Draws the Fixed Foreground.
        /// </summary>
        protected override void DrawFixedForeground(RenderingContext context)
        {
            base.DrawFixedForeground(context);
            expandButton.Draw(context);
        }
    
        /// <summary>
        /// Gets a value indicating whether an item should be excluded from the scrollable viewport.
        /// </summary>
        /// <param name="item">Item being considered.</param>
        /// <returns>True if the item is excluded.</returns>
        /// <remarks>
        /// Override to exclude items from the scrollable viewport.
        /// </remarks>
        protected override bool ExcludedFromScrollableViewport(WidgetBase item)
        {
            // The expand button sits in the fixed foreground beside the scroll bar, so it must not
            // scroll with the items.
            return base.ExcludedFromScrollableViewport(item) || item == expandButton;
        }
        #endregion
    
        /// <summary>
        /// Called when visibility of the associated widget changes.
        /// </summary>
        /// <param name="visible">true if the Popup is being made visible; false if the Popup is being made invisible.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnPopupVisibilityChanged(bool visible)
        {
        }
        #endregion
    
        #region Properties
    
        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return WidgetEdges.Empty;
            }
        }
    
        /// <summary>
        /// Gets whether a border will be drawn automatically
        /// </summary>
        internal override bool DrawBorderInternal
        {
            get
            {
                return true;
            }
        }
    
        /// <summary>
        /// Gets the bounds of the expand button.
        /// </summary>
        internal Rectangle ExpandButtonBounds
        {
            get
            {
                return expandButton.Bounds;
            }
        }
    
        /// <summary>
        /// Width of the scroll bar (r-to-l if vertical)
        /// </summary>
        internal override int ScrollBarWidth
        {
            get
            {
                return BUTTONWIDTH;
            }
        }
    
        /// <summary>
        /// Bounds of the scroll bar (r-to-l if vertical),
        /// </summary>
        internal override Rectangle ScrollBarBounds
        {
            get
            {
                Rectangle bounds = base.ScrollBarBounds;
                // Shortens the scroll bar by the expand button's height less the one-pixel overlap
                // that LayoutCore uses.
                bounds.Height -= BUTTONHEIGHT - 1;
                return bounds;
            }
        }
    
    
        /// <summary>
        /// Gets or sets the shortcut key associated with the WidgetBase.
        /// </summary>
        [Browsable(true)]
        public override string QuickAccessKey
        {
            get
            {
                // Quick-access keys go to the expand button, so the key opens the popup.
                return expandButton.QuickAccessKey;
            }
            set
            {
                expandButton.QuickAccessKey = value;
            }
        }
    
        #endregion
    
        #region Public Properties
    
        /// <summary>
        /// Controls the ability to resize the popup in the specified direction.
        /// </summary>
        [Category("Popup")]
        [DefaultValue(typeof(PopupResizeType), "BothDirections")]
        [Description("Indicates how the popup can be resized by the user.")]
        public PopupResizeType ResizeType
        {
            get
            {
                return this.resizeType;
            }
            set
            {
                this.resizeType = value;
            }
        }
    
        /// <summary>
        /// Indicates whether the gallery is resizable when shown in a popup.
        /// </summary>
        [Category("Popup")]
        [DefaultValue(true)]
        [Description("Indicates whether the gallery will be resizable when displayed as a popup.")]
        public bool AllowResize
        {
            get
            {
                return allowResize;
            }
            set
            {
                allowResize = value;
            }
        }
    
        /// <summary>
        /// Indicates whether the gallery will be merged into its popup indicating the first item.
        /// </summary>
        [Category("Popup")]
        [DefaultValue(false)]
        [Description("Indicates whether the gallery will be merged into the Popup associated with it, as the first item.")]
        public bool MergeIntoPopup
        {
            get
            {
                return mergeIntoPopup;
            }
            set
            {
                mergeIntoPopup = value;
            }
        }
    
        /// <summary>
        /// Indicates the size of the gallery when shown in a popup.
        /// </summary>
        [Category("Popup")]
        [DefaultValue(typeof(Size), "217,250")]
        [Description("Indicates the size of the gallery when shown in a popup.")]
        public Size PopupViewportSize
        {
            get
            {
                return popupViewportSize;
            }
            set
            {
                // Width and height must both be positive; zero or negative values throw.
                if (value.Width <= 0 || value.Height <= 0)
                {
                    throw new ArgumentException(MessageAccess.GetMessage("ExceptionSizeNotZero"), "value");
                }
                if (value != this.popupViewportSize)
                {
                    popupViewportSize = value;
                    // Only a TemporaryGallery at index 0 is updated, which is the popup being
                    // shown or a merged popup; any other first item is left alone.
                    if (PopupWidget != null && PopupWidget.Items.Count >= 1)
                    {
                        TemporaryGallery tmp = PopupWidget.Items[0] as TemporaryGallery;
                        if (tmp != null)
                        {
                            tmp.ViewportSize = value;
                        }
                    }
                }
            }
        }
    
        #endregion
    
        #region Temporary State Nested Classes
    
        /// <summary>
        /// Moves the gallery's items out for a popup and restores them on Dispose. Its constructor
        /// and Dispose must be paired, or the gallery stays empty and keeps its snapshot.
        /// </summary>
        private class TemporaryGalleryState : IDisposable
        {
            private RibbonGallery gallery;
            private Popup oldPopup;
            private WidgetBase[] items;
    
            public TemporaryGalleryState(RibbonGallery gallery)
            {
                this.gallery = gallery;
                this.oldPopup = gallery.PopupWidget;
                // Must run before Items.Clear so that the snapshot and measured size still reflect
                // the items.
                gallery.EnterTemporaryState();
                items = new WidgetBase[gallery.Items.Count];
                gallery.Items.CopyTo(items, 0);
                gallery.Items.Clear();
            }
    
            public void Dispose()
            {
                // Items are restored before LeaveTemporaryState clears the fake size, so the next
                // measure sees the real items.
                gallery.Items.AddRange(items);
                gallery.PopupWidget = oldPopup;
                gallery.LeaveTemporaryState();
            }
    
            public WidgetBase[] Items
            {
                get
                {
                    return items;
                }
            }
        }
        /// <summary>
        /// A gallery that holds the items without owning them.
        /// </summary>
        private class TemporaryGallery : Gallery
        {
            private RibbonGallery originalGallery;
    
            public TemporaryGallery(RibbonGallery originalGallery)
            {
                this.originalGallery = originalGallery;
                this.ViewportSize = originalGallery.PopupViewportSize;
            }
    
            protected override void Dispose(bool disposing)
            {
                // Saves the viewport size, which may have been resized by the user, before the
                // items are cleared.
                originalGallery.PopupViewportSize = this.ViewportSize;
                // CLEAR OUT THE ITEMS SO THAT THEY DON'T GET DISPOSED WHEN WE DISPOSE OURSELVES
                this.Items.Clear();
                base.Dispose(disposing);
            }
        }
        #endregion
    
        #region Gallery Expand Button
    
        internal class GalleryExpandButton : ScrollButton
        {
            private RibbonGallery gallery;
            public GalleryExpandButton(RibbonGallery gallery)
                : base()
            {
                this.gallery = gallery;
                // An integral drop-down makes the button a drop-down arrow for the popup rather
                // than a scroll step, and EnableRepeat is off so that holding the button down does
                // not reopen the popup.
                DropDownStyle = DropDownStyle.Integral;
                this.TabStop = true;
                this.EnableRepeat = false;
                GlyphType = GlyphType.ExpandArrow;
            }
    
            /// <summary>
            /// Called when user presses down with the mouse while hovering over this button.
            /// </summary>
            /// <param name="e"></param>
            protected internal override void OnMouseDown(MouseEventArgs e)
            {
                gallery.ShowDropDown(false);
            }
    
            /// <summary>
            /// Called when user activates this button with the keyboard
            /// (Note: only responds to Enter key--spacebar is not handled here because of
            /// key message processing).
            /// </summary>
            /// <param name="e"></param>
            protected override bool OnActivate(ActivateEventArgs e)
            {
                // Activation counts as handled only when a popup was shown.
                return gallery.ShowDropDown(e.Keyboard) != null;
            }
    
            protected override WidgetBase OnActivateDropdown(bool keyboard)
            {
                return gallery.ShowDropDown(keyboard);
            }
    
            public Gallery Gallery
            {
                get
                {
                    return gallery;
                }
            }
        }
        #endregion
    
        #region Gallery Shortcut Binding
    
        private class GalleryShortcutBinding : ShortcutBinding
        {
            /// <summary>
            /// Gives the shortcut a non-null ShortcutPopup before the first real popup is built. It
            /// is created once and disposed with the binding.
            /// </summary>
            private Popup dummyPopup;
            private TemporaryGalleryState state;
            private bool destroyPopup;
            private Gallery floatingGallery;
    
            public GalleryShortcutBinding(RibbonGallery target, Shortcut shortcut): base(target, shortcut) 
            {
                this.ShortcutDropDownStyle = DropDownStyle.Integral;
            }
    
            protected internal override Popup CreateDynamicPopup()
            {
                // Reset on each call, so only a popup created by this call is disposed later.
                destroyPopup = false;
                if (this.Gallery.PopupWidget != null)
                {
                    if(this.Gallery.MergeIntoPopup)
                    {
                        state = new TemporaryGalleryState(this.Gallery);
                        floatingGallery = this.Gallery.CreateFloatingGallery(state);
                        this.Gallery.MergeGalleryIntoPopup(floatingGallery);
                    }
                    return this.Gallery.PopupWidget;
                }
                // No assigned popup, so one is built for this showing and marked for disposal in
                // DestroyDynamicPopup.
                state = new TemporaryGalleryState(this.Gallery);
                destroyPopup = true;
                return this.Gallery.CreateGalleryPopup(state);
            }
    
            protected internal override void DestroyDynamicPopup(Popup popup)
            {
                if (state != null)
                {
                    if (floatingGallery != null)
                    {
                        // The floating gallery is disposed first and cleared, so it releases the
                        // items before the state returns them, and is not disposed again later.
                        floatingGallery.Dispose();
                        floatingGallery = null;
                    }
                    // The state is disposed before the popup, so the items are back in the gallery
                    // before the popup's children are disposed.
                    state.Dispose();
                    state = null;
                    if (destroyPopup)
                    {
                        popup.Dispose();
                    }
                }
            }
    
            private RibbonGallery Gallery
            {
                get
                {
                    return Target as RibbonGallery;
                }
            }
    
            protected override void RefreshProperties()
            {
                base.RefreshProperties();
                // MAKE SURE THERE IS A DUMMY HERE FOR THE FIRST INVOCATION
                if (dummyPopup == null)
                {
                    dummyPopup = new Popup();
                }
                ShortcutPopup = dummyPopup;
            }
    
            public override void Dispose()
            {
                base.Dispose();
                dummyPopup.Dispose();
            }
        }
        #endregion
    }
    
}
