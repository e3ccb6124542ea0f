/*
 * Wraps the WinForms picker host as a ribbon item. The constructor builds a
 * ModernColorPickerControlHost, hands it to the base as the item's Control, and re-raises its
 * three events with this container as sender. Measuring returns the host's fixed ColorPickerSize,
 * and layout pushes the item's bounds down to the host. Public calls are passed straight to the
 * host. When the item turns hot through Tab, Up or Down, keyboard focus may move into the picker;
 * hotCount decides when.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using Keyboard = System.Windows.Input.Keyboard;
using Key = System.Windows.Input.Key;
using Point = System.Windows.Point;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker
{
    /// <summary>
    /// Hosts the modern color picker as a ribbon item.
    /// </summary>
    [DesignerCategory("")]
    internal sealed class ModernColorPickerContainer : ControlContainerBase
    {
        /// <summary>
        /// Counts hot-state entries reached with Tab, Up or Down since the last
        /// UpdateCurrentThemeColor. A nonzero value lets the next keyboard hot change focus the
        /// picker even when a sibling menu has visible items.
        /// </summary>
        private int hotCount;
        
        public event ThemeColorPickedEventHandler ThemeColorPicked;
        public event EventHandler CloseColorPickerRequested;
        public event EventHandler<EventArgs<bool>> ComboBoxOpened;

        /// <summary>
        /// Casts the base Control back to the host type that the constructor passes to the base
        /// constructor.
        /// </summary>
        private ModernColorPickerControlHost ColorPickerControlHost => (ModernColorPickerControlHost)Control;

        public ModernColorPickerContainer(bool supportOpacity, bool supportLivePreview,string context) : base(new ModernColorPickerControlHost(supportOpacity, supportLivePreview,context))
        {
            // Each host event is re-raised with this container as sender; Dispose removes these
            // same three handlers.
            ColorPickerControlHost.ThemeColorPicked += ColorPickerControlHost_ThemeColorPicked;
            ColorPickerControlHost.CloseColorPickerRequested += ColorPickerControlHost_CloseColorPickerRequested;
            ColorPickerControlHost.ComboBoxOpened+= ColorPickerControlHost_ComboBoxOpened;
            TabStop = true;
        }
        
        /// <summary>
        /// Sets the specified theme color as the picked one.
        /// </summary>
        /// <param name="themeColor">Color to set as picked one.</param>
        public void UpdateCurrentThemeColor(ThemeColor themeColor)
        {
            ColorPickerControlHost.UpdateCurrentThemeColor(themeColor);
            // Resetting the count means that after a new color is set, the first keyboard hot
            // change again gives way to a sibling menu with visible items.
            hotCount = 0;
        }

        public void FloatColorPicker()
        {
            ColorPickerControlHost.FloatColorPicker();
        }

        internal bool ShouldClosePopup(int msg)
        {
            return ColorPickerControlHost.ShouldClosePopup(msg);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // When called from a finalizer, only the base cleanup runs and the handlers are left
            // attached.
            if (!disposing)
            {
                return;
            }

            ColorPickerControlHost.ThemeColorPicked -= ColorPickerControlHost_ThemeColorPicked;
            ColorPickerControlHost.CloseColorPickerRequested -= ColorPickerControlHost_CloseColorPickerRequested;
            ColorPickerControlHost.ComboBoxOpened -= ColorPickerControlHost_ComboBoxOpened;
        }

        /// <inheritdoc/>
        protected override Size MeasureCore(RenderingContext context)
        {
            // The size is fixed when the host is built, so the rendering context plays no part in
            // it.
            return ColorPickerControlHost.ColorPickerSize;
        }

        /// <inheritdoc/>
        protected override void LayoutCore()
        {
            base.LayoutCore();
            // Keeps the WinForms host placed over the bounds the ribbon laid out for this item.
            ColorPickerControlHost.UpdateBounds(this.Bounds);
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            base.OnHotChanged(changeType);

            // The key state is read at the moment the hot state changes, so hovering with the
            // mouse never moves focus.
            var tabKey = Keyboard.IsKeyDown(Key.Tab);
            var arrowKey = Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Up);
            var navigationKey = tabKey || arrowKey;


            if (!Hot || !navigationKey)
            {
                return;
            }

            // Example: the first Tab onto the item, with a sibling RibbonMenu that has visible
            // items, finds hotCount 0 and Any true, so focus stays put and hotCount becomes 1. The
            // next keyboard hot change then focuses the picker. With no such menu, the first one
            // already does.
            if(!ParentItem.Items.OfType<RibbonMenu>().Any(m => m.HasVisibleItems) || hotCount > 0)
            {
                ColorPickerControlHost.Focus();
            }

            // Incremented on each keyboard-driven hot entry, whether or not focus moved.
            hotCount++;
        }

        private void ColorPickerControlHost_ThemeColorPicked(object sender, ThemeColorPickedEventArgs e)
        {
            ThemeColorPicked?.Invoke(this, e);
        }

        private void ColorPickerControlHost_CloseColorPickerRequested(object sender, System.EventArgs e)
        {
            CloseColorPickerRequested?.Invoke(this, e);
        }

        private void ColorPickerControlHost_ComboBoxOpened(object sender, EventArgs<bool> e)
        {
            ComboBoxOpened?.Invoke(this, e);
        }
    }
}
