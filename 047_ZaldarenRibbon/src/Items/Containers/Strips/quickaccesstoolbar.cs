using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using System.Drawing.Design;
using System.ComponentModel.Design;
using static Zaldaren.Ribbon.Controls.RibbonManager;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Specialized;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Resources;
using Zaldaren.Ribbon.Items.Specialized.Root;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
    /// <summary>
    /// Represents a QuickAccessToolbar, which needs to be contained inside a <see cref="Zaldaren.Ribbon.Controls.Ribbon"/> instance.
    /// </summary>
    [Designer(typeof(QuickAccessToolBarDesigner))]
    public class QuickAccessToolBar : ToolBarStrip
    {
        private bool showMoreCommands;

        /// <summary>
        /// Occurs when the [more commands...] link is clicked.
        /// </summary>
        public event EventHandler MoreCommands;

        /// <summary>
        /// Called before the associated popup is shown.
        /// </summary>
        public event CustomizePopupEventHandler ConfigureCustomizePopup;

        /// <summary>
        /// Never null; the setter rejects null, so callers can enumerate without checking.
        /// </summary>
        private WidgetBase[] standardItems = new WidgetBase[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickAccessToolBar"/> class.
        /// </summary>
        public QuickAccessToolBar()
        {
            this.Stretch = true;
            this.ItemJustification = ItemJustification.Stretch;
            // The chevron stays visible even with no overflow, because it hosts the customize
            // menu; OnHasChevronedItemsChanged is therefore a no-op.
            GetChevronButton().Visible = true;
        }

        /// <summary>
        /// Measures using the specified context.
        /// </summary>
        protected internal override void Measure(RenderingContext context)
        {
            base.Measure(context);
        }

        /// <summary>
        /// Draws the specified context.
        /// </summary>
        internal override void Draw(RenderingContext context)
        {
            if (IsDwmEnabled)
            {
                // On a DWM-composited form, with the toolbar above the ribbon, the text lies over
                // the glass title bar, so it takes the title-bar text colour for the form's active
                // state. Ribbon.Parent is cast to RibbonForm; IsDwmEnabled already required
                // OnRibbonForm.
                context.PushForeColor(Zaldaren.Ribbon.Controls.RibbonForm.GetDwmTitleBarTextColor((Form)Ribbon.Parent, ((RibbonForm)Ribbon.Parent).IsActive));
            }
            else
            {
                context.PushForeColor(context.Renderer.ColorTable.QatForeground);
            }
            // Pop runs even if drawing throws, so the fore-colour stack stays balanced.
            try
            {
                base.Draw(context);
            }
            finally
            {
                context.PopForeColor();
            }
        }

        private bool IsDwmEnabled
        {
            get
            {
                return Ribbon != null && this.Ribbon.ToolBarPosition == QuickAccessPosition.Above && Ribbon.Root.
                    OnRibbonForm && ((RibbonForm)Ribbon.Parent).IsDwmEnabled;
            }
        }

        /// <summary>
        /// Raises the <see cref="MoreCommands"/> event.
        /// </summary>
        /// <param name="e">Event args</param>
        protected internal virtual void OnMoreCommands(EventArgs e)
        {
            if (MoreCommands != null)
            {
                MoreCommands(this, e);
            }
        }

        internal override CustomizeButton CreateCustomizeButton()
        {
            return new QatCustomizeButton(this);
        }

        internal void RemoveNonStandardItems()
        {
            // Iterates backwards because disposing a shortcut removes it from Items.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (Items[i] is IShortcut)
                {
                    Items[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the accessibility object for this instance.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new QuickAccessToolBarAccessibleObject(this);
        }

        /// <summary>
        /// Raises the <see cref="ConfigureCustomizePopup"/> event.
        /// </summary>
        protected internal virtual void OnConfigureCustomizePopup(
            CustomizePopupEventArgs e)
        {
            if (ConfigureCustomizePopup != null)
            {
                ConfigureCustomizePopup(this, e);
            }
        }

        protected override void OnParentChanged()
        {
            base.OnParentChanged();
            // Only when hosted directly in RibbonRoot is the chevron integral with the strip.
            this.IntegralChevronButton = ParentItem is RibbonRoot;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Zaldaren.Ribbon.Controls.Ribbon ribbon = HostControl as Zaldaren.Ribbon.Controls.Ribbon;
                // Clears the ribbon's reference only if it still points here, so a replacement
                // toolbar is not unset.
                if (ribbon != null && ribbon.ToolBar == this)
                {
                    ribbon.ToolBar = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a value that indicates whether the item is permitted to be parented to the specified widget container.
        /// </summary>
        protected internal override bool CanBeParentedTo(ParentWidgetBase parent)
        {
            return base.CanBeParentedTo(parent) && (parent is TitleBarStrip || parent is RibbonRoot);
        }

        /// <summary>
        /// Removes the item that contains a shortcut to the specified widget.
        /// </summary>
        /// <param name="target">Widget to remove shortcut to.</param>
        /// <remarks>
        /// The target must not be null.
        /// </remarks>
        public void RemoveShortcut(WidgetBase target)
        {
            // Backwards for the same reason as RemoveNonStandardItems. Every shortcut to the
            // target is removed, not just the first one.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                IShortcut shortcut = Items[i] as IShortcut;
                if (shortcut != null && shortcut.Target == target)
                {
                    shortcut.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds a shortcut container to the toolbar that refers to the specified target.
        /// </summary>
        /// <param name="target">Target to add shortcut to.</param>
        /// <returns>
        /// Child added to toolbar.
        /// </returns>
        public WidgetBase AddShortcut(WidgetBase target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (!CanCreateShortcut(target))
            {
                throw new ArgumentException(MessageAccess.GetMessage("ExceptionCannotCreateShortcut"), "target");
            }
            // At most one shortcut per target.
            if (ContainsShortcutTo(target))
            {
                throw new ArgumentException(MessageAccess.GetMessage("ExceptionShortcutAlreadyExists"), "target");
            }
            Shortcut child = new Shortcut();
            child.Target = target;
            Items.Add(child);
            return child;
        }

        /// <summary>
        /// Returns a value that indicates whether a shortcut can be created to the specified target widget.
        /// </summary>
        /// <param name="target">Target to check if a shortcut is possible.</param>
        public static bool CanCreateShortcut(WidgetBase target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // The target type chooses its binding class; it must derive from ShortcutBinding (the
            // RibbonGallery uses GalleryShortcutBinding).
            return target.ShortcutBindingType != null && target.ShortcutBindingType.IsSubclassOf(
                typeof(ShortcutBinding));
        }

        /// <summary>
        /// Determines whether there the specified widget has a shortcut in this toolbar.
        /// </summary>
        /// <param name="target">Widget to check for.</param>
        public bool ContainsShortcutTo(WidgetBase target)
        {
            IShortcut shortcut;
            return ContainsShortcutTo(target, out shortcut);
        }
        /// <summary>
        /// Determines whether there the specified widget has a shortcut in this toolbar.
        /// </summary>
        internal bool ContainsShortcutTo(WidgetBase target, out IShortcut shortcut)
        {
            shortcut = null;
            foreach (WidgetBase child in Items)
            {
                IShortcut test = child as IShortcut;
                if (test != null && test.Target == target)
                {
                    shortcut = test;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a value that indicates whether the item is permitted to be parented by the instance.
        /// </summary>
        protected internal override bool CanParentItem(WidgetBase item)
        {
            // Only leaf widgets are accepted; containers would not fit the single-row toolbar.
            return base.CanParentItem(item) && !(item is ParentWidgetBase);
        }

        internal override void OnHasChevronedItemsChanged()
        {
            // DO NOTHING
        }

        internal override Rectangle GetChevronButtonBounds()
        {
            Button button = (Button)GetChevronButton();
            // Starts with an inverted range so that the first visible item sets both ends. With no
            // visible items, the button sits at the padded left edge (right edge in right-to-left
            // layout).
            int buttonLeft = BoundsWithoutPadding.Right;
            int buttonRight = BoundsWithoutPadding.Left;
            foreach (WidgetBase item in this.Items)
            {
                if (!item.Visible || item.HiddenFromCurrentView)
                {
                    continue;
                }
                buttonLeft = Math.Min(buttonLeft, item.Bounds.X);
                buttonRight = Math.Max(buttonRight, item.Bounds.Right);
            }
            int width = button.DesiredSize.Width;
            if (RightToLeft)
            {
                // The chevron follows the last item, so it sits just left of the leftmost item in
                // right-to-left layout and just right of the rightmost otherwise, vertically inset
                // by its margins.
                return new Rectangle(buttonLeft - width, BoundsWithoutPadding.Y + button.Margin.Top,
                    width, BoundsWithoutPadding.Height - button.Margin.Top - button.Margin.Bottom);
            }
            else
            {
                return new Rectangle(buttonRight, BoundsWithoutPadding.Y + button.Margin.Top,
                    width, BoundsWithoutPadding.Height - button.Margin.Top - button.Margin.Bottom);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the [More Commands..] Link is displayed.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether the More Commands customize menu item is shown.")]
        public bool ShowMoreCommands
        {
            get
            {
                return showMoreCommands;
            }
            set
            {
                showMoreCommands = value;
            }
        }

        /// <summary>
        /// Gets or sets the justification of the items in the widget.
        /// </summary>
        [DefaultValue(typeof(ItemJustification), "Stretch")]
        [Browsable(false)]
        public override ItemJustification ItemJustification
        {
            get
            {
                return base.ItemJustification;
            }
            set
            {
                base.ItemJustification = value;
            }
        }

        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return new WidgetEdges(0);
            }
        }

        internal QatCustomizeButton CustomizeButton
        {
            get
            {
                return (QatCustomizeButton)GetChevronButton();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use the Customization property on RibbonManager instead.", true)]
        public bool AllowShowHideItems
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WidgetBase[] StandardItems
        {
            get
            {
                return standardItems;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                standardItems = value;
            }
        }

        private Zaldaren.Ribbon.Controls.Ribbon Ribbon
        {
            get
            {
                return HostControl as Zaldaren.Ribbon.Controls.Ribbon;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether component should stretch when the host control has extra space.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public override bool Stretch
        {
            get
            {
                return base.Stretch;
            }
            set
            {
                base.Stretch = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override WidgetEdges Margin
        {
            get
            {
                // The margin is fixed; the setter ignores any value, so it is hidden from
                // serialization.
                return new WidgetEdges(8, 2, 8, 2);
            }
            set
            {
            }
        }

        [Browsable(false)]
        public override LayoutDirection LayoutDirection
        {
            get
            {
                // Always horizontal; assignments are ignored.
                return LayoutDirection.Horizontal;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets child type suggestions for the children editor.
        /// </summary>
        public override Type[] SuggestedChildTypes
        {
            get
            {
                return new Type[] { typeof(Button), typeof(Label), typeof(Separator)};
            }
        }

        internal class QuickAccessToolBarAccessibleObject : ParentWidgetAccessibleObject
        {
            private QuickAccessToolBar toolbar;
            public QuickAccessToolBarAccessibleObject(QuickAccessToolBar toolbar)
                : base(toolbar)
            {
                this.toolbar = toolbar;
            }

            protected override AccessibleRole DefaultRole
            {
                get
                {
                    return AccessibleRole.ToolBar;
                }
            }

            protected override string DefaultName
            {
                get
                {
                    return "Quick Access Toolbar";
                }
            }
        }
    }
}
