/*
 * Pairs a gallery button with a typed content item and provides the accessibility object for such
 * buttons. The generic button passes its command to the base button and exposes the item's Id;
 * disposing it with disposing set to true clears the item reference. The accessibility class reads
 * everything live from the wrapped button. Name and description fall back from explicit accessible
 * values to the button text or tooltip. Keyboard navigation walks the host control's root widget.
 * Bounds are converted from host coordinates, corrected for gallery scrolling, to screen
 * coordinates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon
{
    using Zaldaren.Ribbon;
    using Zaldaren.Ribbon.Items.Containers;

    public class RibbonGalleryButton<T> : RibbonGalleryButton
        where T : IRibbonGalleryButtonContent
    {
        public RibbonGalleryButton(ICommand command, T item)
            : base(command)
        {
            Item = item;
        }

        public T Item { get; set; }

        /// <summary>
        /// Read from Item on every access, so it always follows the Item currently assigned.
        /// </summary>
        public Guid Id => Item.Id;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Drops the content reference only when disposing is true.
                Item = default(T);
            }
        }
    }

    internal sealed class RibbonGalleryButtonAccessibility : AccessibleObject
    {
        public RibbonGalleryButtonAccessibility(RibbonGalleryButton button)
        {
            this.button = button;
        }

        private RibbonGalleryButton button;

        public override void DoDefaultAction()
        {
            button.PerformActivate();
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            Zaldaren.Ribbon.Items.WidgetBase control = null;
            if (button.HostControl != null)
            {
                // Navigation runs over the host control's root widget, not over the button's
                // parent gallery. GetNextItem is called with the button as start and a direction
                // flag, or with null to reach the first or last item.
                Zaldaren.Ribbon.Items.Containers.ParentWidgetBase parent = button.HostControl.RootWidget;
                switch (navdir)
                {
                    case AccessibleNavigation.Up:
                    case AccessibleNavigation.Previous:
                    case AccessibleNavigation.Left:
                        control = parent.GetNextItem(button, false);
                        break;
                    case AccessibleNavigation.Down:
                    case AccessibleNavigation.Next:
                    case AccessibleNavigation.Right:
                        control = parent.GetNextItem(button, true);
                        break;
                    case AccessibleNavigation.FirstChild:
                        control = parent.GetNextItem(null, true);
                        break;
                    case AccessibleNavigation.LastChild:
                        control = parent.GetNextItem(null, false);
                        break;
                }
            }
            // Directions not handled above, a missing host control or a missing neighbour all
            // yield null.
            return control?.AccessibleObject;
        }

        public override Rectangle Bounds
        {
            get
            {
                if (button.HostControl != null)
                {
                    // Button bounds are in host-control coordinates. Inside a Gallery they are
                    // shifted back by the viewport offset, so a scrolled item reports where it is
                    // actually drawn. For example, bounds at (10, 100) with offset (0, 60) become
                    // (10, 40) before PointToScreen.
                    Rectangle bounds = button.Bounds;
                    Zaldaren.Ribbon.Items.Containers.Gallery gallery = button.ParentItem as Zaldaren.Ribbon.Items.Containers.Gallery;
                    if (gallery != null)
                    {
                        Point offset = gallery.ViewportOffset;
                        bounds.Offset(-offset.X, -offset.Y);
                    }
                    return new Rectangle(button.HostControl.PointToScreen(bounds.Location), bounds.Size);
                }
                return Rectangle.Empty;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return null;
            }
        }

        private string DefaultName
        {
            get
            {
                // Text takes precedence, with mnemonic markers removed; the tooltip feature name
                // is used only when the text is empty.
                if (button.Text.Length != 0)
                    return button.Text.StripMnemonic();
                if (button.ToolTip != null && button.ToolTip.FeatureName.Length != 0)
                    return button.ToolTip.FeatureName;
                return String.Empty;
            }
        }

        private AccessibleRole DefaultRole
        {
            get
            {
                return AccessibleRole.PushButton;
            }
        }

        public override string Description
        {
            get
            {
                // An explicit AccessibleDescription wins, then the tooltip description, then
                // whatever the base AccessibleObject returns.
                if (button.AccessibleDescription.Length != 0)
                    return button.AccessibleDescription;
                if (button.ToolTip != null && button.ToolTip.Description.Length != 0)
                    return button.ToolTip.Description;
                return base.Description;
            }
        }

        /// <summary>
        /// Formats the keys with the standard Keys type converter, then strips the digit prefix.
        /// The strip needs '+' three characters from the end and 'D' two from the end, so "Ctrl+D"
        /// is left as it is: its third-last character is 'l'.
        /// </summary>
        internal static string GetFriendlyShortcut(Keys keys)
        {
            // No accelerator
            if (keys == Keys.None)
                return String.Empty;

            // Format it
            string shortcut = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(keys);

            // Drop the "D" of digit keys: "Ctrl+D1" -> "Ctrl+1".
            if (shortcut.Length >= 3 && shortcut.Substring(shortcut.Length - 3, 1) == "+" && shortcut.Substring(shortcut.Length - 2, 1) == "D")
                shortcut = shortcut.Substring(0, shortcut.Length - 2) + shortcut.Substring(shortcut.Length - 1, 1);
            return shortcut;
        }

        public override string KeyboardShortcut
        {
            get
            {
                return GetFriendlyShortcut(button.Shortcut);
            }
        }

        public override string Name
        {
            get
            {
                // A non-empty AccessibleName set on the button overrides the derived default name.
                if (button.AccessibleName.Length != 0)
                    return button.AccessibleName;
                return this.DefaultName;
            }
            set
            {
                base.Name = value;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                // Uses the containing item's accessible object when the button sits in one,
                // otherwise the host control's.
                if (button.ParentItem != null)
                    return button.ParentItem.AccessibleObject;
                if (button.HostControl != null)
                    return button.HostControl.AccessibilityObject;
                return base.Parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                // Any explicit role other than Default overrides PushButton.
                if (button.AccessibleRole != AccessibleRole.Default)
                    return button.AccessibleRole;
                return this.DefaultRole;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // The flags are combined independently; for example, a disabled button with a tab
                // stop reports Unavailable | Focusable.
                AccessibleStates state = AccessibleStates.None;
                if (!button.Enabled)
                    state |= AccessibleStates.Unavailable;
                if (!button.IsInheritedVisible)
                    state |= AccessibleStates.Invisible;
                if (button.TabStop)
                    state |= AccessibleStates.Focusable;
                return state;
            }
        }
    }
}
