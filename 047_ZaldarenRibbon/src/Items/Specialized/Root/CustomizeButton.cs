/*
 * A toolbar's chevron button that, when opened, shows the toolbar's overflowed items in a popup
 * and then puts them back. ShowHiddenItemsPopup takes out the items that are visible but hidden
 * from the current view and puts the toolbar into its temporary state. It then puts a RibbonPopup
 * holding those items in place of PopupWidget, adding a customize entry for quick access toolbars,
 * and calls the base dropdown. Afterwards it restores the owned popup and reinserts the items at
 * their recorded indexes. OnActivateDropdown then clears and disposes whatever the owned Popup
 * still holds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
    internal class CustomizeButton : Button
    {
        private ToolBarStrip toolbar;

        public CustomizeButton(ToolBarStrip toolbar)
        {
            if (toolbar == null)
            {
                throw new ArgumentNullException(nameof(toolbar));
            }
            this.toolbar = toolbar;
            DropDownStyle = DropDownStyle.Integral;
            // The Popup created here is owned by this button and is disposed in Dispose.
            PopupWidget = new Popup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PopupWidget.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            // The button is always measured as 6 by 18, whatever its content.
            return new Size(6, 18);
        }

        protected override void DrawBackground(RenderingContext context)
        {
            DrawCustomizeButtonBackground(context);
            base.DrawBackground(context);
        }

        /// <summary>
        /// Virtual so that QatCustomizeButton can suppress this chevron background.
        /// </summary>
        internal virtual void DrawCustomizeButtonBackground(RenderingContext context)
        {
            context.Renderer.DrawToolBarChevronBackground(context.Graphics, Bounds);
        }

        protected override void DrawForeground(RenderingContext context)
        {
            Rectangle rectangle = BoundsWithoutPadding;
            // The width shrinks by 6 in right-to-left layout and by 2 otherwise, then the glyph is
            // drawn twice, 5 pixels apart, to form a double chevron.
            rectangle.Width -= RightToLeft ? 6 : 2;
            context.Renderer.DrawGlyph(context.Graphics, rectangle, RightToLeft ? GlyphType.AltChevronLeft : GlyphType.AltChevronRight, DrawState.Normal);
            rectangle.Offset(5, 0);
            context.Renderer.DrawGlyph(context.Graphics, rectangle, RightToLeft ? GlyphType.AltChevronLeft : GlyphType.AltChevronRight, DrawState.Normal);
        }

        protected internal sealed override Type ShortcutBindingType
        {
            get { return null; }
        }

        protected override WidgetBase OnActivateDropdown(bool keyboard)
        {
            WidgetBase result = null;
            result = ShowHiddenItemsPopup(keyboard);
            // The items are copied out before Clear so they can be disposed after being detached.
            // This empties anything left in the owned popup after each dropdown.
            WidgetBase[] itemsToDispose = new WidgetBase[PopupWidget.Items.Count];
            PopupWidget.Items.CopyTo(itemsToDispose, 0);
            PopupWidget.Items.Clear();
            foreach (WidgetBase itemToDispose in itemsToDispose)
            {
                itemToDispose.Dispose();
            }
            return result;
        }

        protected WidgetBase ShowHiddenItemsPopup(bool keyboard)
        {
            WidgetBase result = null;
            ArrayList hiddenItems = new ArrayList();
            ArrayList itemIndexes = new ArrayList();
            // Indexes are recorded before any removal. For example, with items A, B, C and D where
            // C and D are hidden, the indexes are 2 and 3. The ascending reinsertion below then
            // restores A, B, C, D.
            foreach (WidgetBase item in toolbar.Items)
            {
                if (item.Visible && item.HiddenFromCurrentView)
                {
                    hiddenItems.Add(item);
                    itemIndexes.Add(toolbar.Items.IndexOf(item));
                }
            }
            // Removal happens in a second loop because the first loop is still enumerating
            // toolbar.Items.
            foreach (WidgetBase item in hiddenItems)
            {
                toolbar.Items.Remove(item);
            }
            // The owned popup is saved so the finally block can put it back even if showing fails.
            Popup parentPopup = PopupWidget;
            toolbar.EnterTemporaryState();
            try
            {
                using (RibbonPopup popup = new RibbonPopup(Color.Transparent))
                {
                    popup.LayoutDirection = toolbar.LayoutDirection;
                    popup.ItemSpacing = toolbar.ItemSpacing;
                    // PopupWidget is reassigned before the base dropdown call, so that call works
                    // with this temporary popup.
                    PopupWidget = popup;
                    foreach (WidgetBase item in hiddenItems)
                    {
                        popup.Items.Add(item);
                    }
                    QatCustomizeButton customize = null;
                    // For a quick access toolbar, a customize button with ForceCustomize set is
                    // appended, so the customization menu can also be reached from the overflow
                    // popup.
                    if (toolbar is QuickAccessToolBar)
                    {
                        customize = new QatCustomizeButton((QuickAccessToolBar)toolbar);
                        customize.ForceCustomize = true;
                        popup.Items.Add(customize);
                    }
                    result = base.OnActivateDropdown(keyboard);
                    // The popup is emptied before the using block disposes it, so the borrowed
                    // toolbar items are detached from it before they are reinserted.
                    popup.Items.Clear();
                    if (customize != null)
                    {
                        customize.Dispose();
                    }
                }
            }
            finally
            {
                toolbar.LeaveTemporaryState();
                PopupWidget = parentPopup;
            }
            for (int i = 0; i < hiddenItems.Count; i++)
            {
                toolbar.Items.Insert((int)itemIndexes[i], (WidgetBase)hiddenItems[i]);
            }
            return result;
        }
    }
}
