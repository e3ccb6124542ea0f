/*
 * The quick access toolbar's dropdown button, which acts either as the inherited overflow chevron
 * or as a customization menu. It takes the chevron path when the toolbar has chevroned items and
 * ForceCustomize is off; the copy that CustomizeButton places in its overflow popup has
 * ForceCustomize set, so it always customizes. The menu is built into the inherited PopupWidget,
 * and the chosen entry is acted on after ShowParented returns. The popup's contents are then
 * disposed. The tooltip and the drawn glyph follow the same chevron-versus-customize test, and the
 * tooltip is recomputed on every layout and language change.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Menu = Zaldaren.Ribbon.Items.Menuing.Menu;
using MenuItem = Zaldaren.Ribbon.Items.Menuing.MenuItem;

namespace Zaldaren.Ribbon.Items.Specialized.Root
{
    internal class QatCustomizeButton : CustomizeButton
    {
        private QuickAccessToolBar toolbar;
        private bool forceCustomize;

        public QatCustomizeButton(QuickAccessToolBar toolbar) : base(toolbar)
        {
            this.toolbar = toolbar;
            SandRibbonLanguage.StringsChanged += new EventHandler(OnSandRibbonLanguageChanged);
            ApplyLanguageStrings();
        }

        private void ApplyLanguageStrings(
            )
        {
            // Picks the "more controls" tip on the chevron path and the customize tip otherwise,
            // using the same test as OnActivateDropdown.
            ToolTip = new ToolTips.SuperToolTip((toolbar.HasChevronedItems && !ForceCustomize) ? SandRibbonLanguage.ToolTipMoreControls : SandRibbonLanguage.ToolTipCustomizeQuickAccessToolBar);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SandRibbonLanguage.StringsChanged -= new EventHandler(OnSandRibbonLanguageChanged);
            }
            base.Dispose(disposing);
        }

        private void OnSandRibbonLanguageChanged(object sender, EventArgs e)
        {
            ApplyLanguageStrings();
        }

        /// <summary>
        /// Left empty so no chevron background is painted behind this button.
        /// </summary>
        internal override void DrawCustomizeButtonBackground(RenderingContext context)
        {
        }

        protected override void LayoutCore()
        {
            base.LayoutCore();
            // Recomputing on each layout lets the tooltip follow HasChevronedItems, which no event
            // here reports.
            ApplyLanguageStrings();
        }

        protected override WidgetBase OnActivateDropdown(bool keyboard)
        {
            WidgetBase result = null;
            if (toolbar.HasChevronedItems && !ForceCustomize)
            {
                result = ShowHiddenItemsPopup(keyboard);
            }
            else
            {
                result = ShowCustomizePopup(keyboard);
            }
            // Runs after either path, so the heading, menu and entries that ShowCustomizePopup
            // builds are disposed after each opening.
            WidgetBase[] itemsToDispose = new WidgetBase[PopupWidget.Items.Count];
            PopupWidget.Items.CopyTo(itemsToDispose, 0);
            PopupWidget.Items.Clear();
            foreach (WidgetBase itemToDispose in itemsToDispose)
            {
                itemToDispose.Dispose();
            }
            return result;
        }

        private WidgetBase ShowCustomizePopup(bool keyboard)
        {
            WidgetBase result = null;
            // The toolbar's host must be a Ribbon, or this cast throws.
            Zaldaren.Ribbon.Controls.Ribbon control = (Zaldaren.Ribbon.Controls.Ribbon)toolbar.HostControl;
            PopupHeading heading = new PopupHeading();
            heading.Text = SandRibbonLanguage.ToolTipCustomizeQuickAccessToolBar;
            Menu menu = new Menu();
            PopupWidget.Items.AddRange(new WidgetBase[] { heading, menu });
            MenuItem moreCommands = new MenuItem(SandRibbonLanguage.MenuMoreCommands);
            moreCommands.GroupName = "customize";
            // The entry is always added but stays hidden unless the toolbar's ShowMoreCommands is
            // set.
            moreCommands.Visible = toolbar.ShowMoreCommands;
            menu.Items.Add(moreCommands);
            // The label offers the opposite of the current position: "below" when the toolbar is
            // above, and "above" otherwise.
            MenuItem showToolBarBelow = new MenuItem(control.ToolBarPosition == QuickAccessPosition.Above ? SandRibbonLanguage.MenuShowToolBarBelowShort : SandRibbonLanguage.MenuShowToolBarAboveShort);
            showToolBarBelow.GroupName = "customize";
            menu.Items.Add(showToolBarBelow);
            MenuItem minimizeRibbon = new MenuItem(SandRibbonLanguage.MenuMinimizeRibbon);
            minimizeRibbon.Checked = control.Minimized;
            minimizeRibbon.Visible = control.AllowMinimize;
            minimizeRibbon.GroupName = "minimize";
            menu.Items.Add(minimizeRibbon);
            // Item entries are inserted at the top of the menu, ahead of the fixed entries.
            AddShowHideMenuItems(control, menu);
            // Raised before showing, so handlers can change the popup's contents first.
            toolbar.OnConfigureCustomizePopup(new CustomizePopupEventArgs(toolbar, PopupWidget));
            // The result is compared by reference with the three local entries. Other entries,
            // such as the show/hide items, act in their own OnActivate and fall through here.
            result = PopupWidget.ShowParented(keyboard);
            if (result == showToolBarBelow)
            {
                control.ToolBarPosition = control.ToolBarPosition == QuickAccessPosition.Above ? QuickAccessPosition.Below : QuickAccessPosition.Above;
            }
            else if (result == minimizeRibbon)
            {
                control.Minimized = !control.Minimized;
            }
            else if (result == moreCommands)
            {
                toolbar.OnMoreCommands(EventArgs.Empty);
            }
            return result;
        }

        private void AddShowHideMenuItems(Zaldaren.Ribbon.Controls.Ribbon ribbon, Menu menu)
        {
            // Walking backwards while inserting at index 0 keeps the original order. For example,
            // standard items X, Y, Z are inserted as Z, then Y, then X, giving X, Y, Z.
            for (int i = toolbar.StandardItems.Length - 1; i >= 0; i--)
            {
                if (QuickAccessToolBar.CanCreateShortcut(toolbar.StandardItems[i]))
                {
                    menu.Items.Insert(0, new StandardItemMenuItem(toolbar, toolbar.StandardItems[i]));
                }
            }
            // Toolbar items are listed only when a Manager exists with customization enabled, and
            // shortcuts are skipped. Because this loop runs second and also inserts at 0, these
            // entries end up above the standard-item entries.
            if (ribbon.Manager != null && ribbon.Manager.Customization != RibbonCustomizationType.None)
            {
                for (int i = toolbar.Items.Count - 1; i >= 0; i--)
                {
                    if (toolbar.Items[i] is IShortcut)
                    {
                        continue;
                    }
                    menu.Items.Insert(0, new ShowHideWidgetMenuItem(toolbar.Items[i]));
                }
            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            Rectangle rectangle = BoundsWithoutPadding;
            // The double chevron is drawn on the chevron path, or while the toolbar is in its
            // temporary overflow state, unless ForceCustomize is set. Otherwise an expand arrow is
            // drawn 2 pixels lower.
            if (toolbar.HasChevronedItems || toolbar.TemporaryState)
            {
                if (!ForceCustomize)
                {
                    // Narrows by 4 pixels here, compared with 2 in the base class, when the layout
                    // is not right-to-left.
                    rectangle.Width -= RightToLeft ? 6 : 4;
                    context.Renderer.DrawGlyph(context.Graphics, rectangle, RightToLeft ? GlyphType.AltChevronLeft : GlyphType.AltChevronRight, DrawState.Normal);
                    rectangle.Offset(5, 0);
                    context.Renderer.DrawGlyph(context.Graphics, rectangle, RightToLeft ? GlyphType.AltChevronLeft : GlyphType.AltChevronRight, DrawState.Normal);
                    return;
                }
            }
            rectangle.Offset(0, 2);
            context.Renderer.DrawGlyph(context.Graphics, rectangle, GlyphType.ExpandArrow, DrawState.Normal);
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            return new Size(6, 18);
        }

        public bool ForceCustomize
        {
            get { return forceCustomize; }
            set
            {
                forceCustomize = value;
                // Re-measures when the flag changes, since the glyph, tooltip and dropdown path
                // all depend on it.
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// A menu entry that adds or removes the toolbar's shortcut to one standard item, depending
        /// on whether it is checked.
        /// </summary>
        private class StandardItemMenuItem : MenuItem
        {
            private QuickAccessToolBar toolbar;
            private WidgetBase item;

            public StandardItemMenuItem(QuickAccessToolBar toolbar, WidgetBase item) : base(item.GetText())
            {
                this.toolbar = toolbar;
                this.item = item;
                GroupName = "standard";
                IShortcut shortcut;
                // Checked only when a shortcut exists and is visible, so activating an entry whose
                // shortcut is hidden calls AddShortcut.
                Checked = toolbar.ContainsShortcutTo(item, out shortcut) && ((WidgetBase)shortcut).Visible;
            }

            protected override bool OnActivate(ActivateEventArgs e)
            {
                if (Checked)
                {
                    toolbar.RemoveShortcut(item);
                }
                else
                {
                    toolbar.AddShortcut(item);
                }
                return true;
            }
        }

        /// <summary>
        /// A menu entry that toggles a toolbar item's Visible flag and mirrors the new value in
        /// Checked.
        /// </summary>
        private class ShowHideWidgetMenuItem : MenuItem
        {
            private WidgetBase item;

            public ShowHideWidgetMenuItem(WidgetBase item) : base(item.GetText())
            {
                this.item = item;
                Checked = item.Visible;
                GroupName = "standard";
            }

            protected override bool OnActivate(ActivateEventArgs e)
            {
                item.Visible = !item.Visible;
                Checked = item.Visible;
                return true;
            }
        }
    }
}
