/*
 * Toolbar row built on StripLayout that adds a customize button and a frozen snapshot mode. When
 * layout hides items that do not fit, the button becomes visible. While IntegralChevronButton is
 * true, the button is parented to this strip and takes width at the trailing edge through
 * GetLayoutRectangle. It is then measured, laid out and drawn by this strip rather than through
 * Items. EnterTemporaryState copies the strip's screen pixels into a bitmap and fixes its measured
 * size; until LeaveTemporaryState, Draw paints that bitmap instead of the items. Separators are
 * drawn before each item that LayoutCore marked as starting a new group.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Specialized.Root;
using Zaldaren.Ribbon.Items.Specialized;

#endregion

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
    [Designer(typeof(ConcreteToolBarDesigner))]
    public class ToolBarStrip : StripLayout
    {
        /// <summary>
        /// Created once in the constructor and never added to Items; while parented here it is
        /// exposed through ExtraItems.
        /// </summary>
        private CustomizeButton customizeButton;

        /// <summary>
        /// Result of the last layout; changes go through HasChevronedItems so the button's
        /// visibility follows.
        /// </summary>
        private bool hasChevronedItems;
        private bool integralChevronButton;

        /// <summary>
        /// Non-empty while frozen, and MeasureCore then returns it unchanged. Size.Empty means not
        /// frozen, so a frozen size of 0 by 0 reads as not frozen.
        /// </summary>
        private Size temporarySize = Size.Empty;
        private Image temporaryImage = null;

        public ToolBarStrip()
            : base()
        {
            ItemSpacing = 0;
            ItemJustification = ItemJustification.Center;
            SeparatorSize = 4;

            // The button must exist before IntegralChevronButton is set below, because that setter
            // reparents it; it stays hidden until layout finds hidden items.
            customizeButton = CreateCustomizeButton();
            customizeButton.Margin = new WidgetEdges(0, 1, 0, 3);
            customizeButton.Visible = false;

            // The field starts false, so this assignment runs the setter and parents the button to
            // this strip.
            IntegralChevronButton = true;
        }

        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            for (int i = 0; i < Items.Count; i++)
            {
                WidgetBase item = Items[i];
                if (item.Visible && !item.HiddenFromCurrentView && item.NewGroup)
                {
                    Rectangle bounds = BoundsWithoutPadding;

                    if (this.LayoutDirection == LayoutDirection.Vertical)
                    {
                        // The separator fills the gap LayoutCore left before the item's leading
                        // margin: for a left-to-right item at X 50 with left margin 2 and
                        // SeparatorSize 4, it spans X 44 to 47. In right-to-left it goes after the
                        // item's right margin instead.
                        bounds = new Rectangle(bounds.X, item.Bounds.Y - item.Margin.Top - SeparatorSize, bounds.Width, SeparatorSize);
                    }
                    else if (this.RightToLeft)
                    {
                        bounds = new Rectangle(item.Bounds.Right + item.Margin.Right, bounds.Y, SeparatorSize, bounds.Height);
                    }
                    else
                    {
                        bounds = new Rectangle(item.Bounds.X - item.Margin.Left - SeparatorSize, bounds.Y, SeparatorSize, bounds.Height);
                    }

                    DrawSeparator(context, bounds);
                }
            }
        }

        private void DrawSeparator(RenderingContext context, Rectangle bounds)
        {
            context.Renderer.DrawSeparator(context, bounds);
        }

        internal virtual CustomizeButton CreateCustomizeButton()
        {
            return new CustomizeButton(this);
        }

        public WidgetBase GetChevronButton()
        {
            return customizeButton;
        }

        internal override void Draw(RenderingContext context)
        {
            // While frozen, the snapshot stretched to the current Bounds replaces all normal
            // drawing.
            if (temporaryImage != null)
            {
                context.Graphics.DrawImage(temporaryImage, this.Bounds);
                return;
            }

            base.Draw(context);
        }

        internal void EnterTemporaryState()
        {
            // The frozen size is the desired size with padding removed.
            temporarySize = this.DesiredSize;
            temporarySize.Width -= this.Padding.Horizontal;
            temporarySize.Height -= this.Padding.Vertical;

            // Bounds must be non-empty, since Bitmap rejects a zero width or height, and
            // HostControl must be set to map the location to the screen. Whatever is on screen
            // over the strip at this moment is what gets copied.
            temporaryImage = new Bitmap(this.Bounds.Width, this.Bounds.Height);

            using (Graphics g = Graphics.FromImage(temporaryImage))
            {
                g.CopyFromScreen(HostControl.PointToScreen(this.Bounds.Location), new Point(0, 0), this.Bounds.Size);
            }
        }

        internal void LeaveTemporaryState()
        {
            this.temporarySize = Size.Empty;

            if (temporaryImage != null)
            {
                // Once the bitmap is disposed and cleared, Draw and MeasureCore return to live
                // behaviour.
                temporaryImage.Dispose();
                temporaryImage = null;
            }
        }

        protected override Rectangle GetLayoutRectangle()
        {
            Rectangle r = base.GetLayoutRectangle();

            // The button's width is taken from the trailing end: the right side, or the left side
            // in right-to-left.
            if (IntegralChevronButton && customizeButton.Visible)
            {
                r.Width -= customizeButton.DesiredSize.Width;
                if (RightToLeft)
                {
                    r.X += customizeButton.DesiredSize.Width;
                }
            }

            return r;
        }

        internal bool IntegralChevronButton
        {
            get
            {
                return integralChevronButton;
            }
            set
            {
                if (value != integralChevronButton)
                {
                    // Turning this on detaches the button from any other parent before adopting
                    // it; turning it off releases the button only if this strip still owns it.
                    if (value)
                    {
                        if (this.customizeButton.ParentItem != null)
                        {
                            this.customizeButton.ParentItem.Items.Remove(this.customizeButton);
                        }

                        this.customizeButton.SetParent(this);
                    }

                    integralChevronButton = value;

                    if (!value)
                    {
                        if (this.customizeButton.ParentItem == this)
                        {
                            this.customizeButton.SetParent(null);
                        }
                    }
                }
            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            if (IntegralChevronButton && customizeButton.Visible)
            {
                // The button is not in Items, so base drawing skips it; it is drawn here, on top
                // of the items.
                customizeButton.Draw(context);
            }
        }

        protected override void LayoutCore()
        {
            base.LayoutCore();

            // The first pass shows whether any visible item was hidden. If that changed,
            // HasChevronedItems shows or hides the button, which changes the width
            // GetLayoutRectangle reserves, so layout runs once more with the new width. The result
            // of the second pass is not checked again.
            bool hasChevronedItems = false;
            for (int i = 0; i < Items.Count; i++)
            {
                WidgetBase item = (WidgetBase)Items[i];
                if (item.Visible && item.HiddenFromCurrentView)
                {
                    hasChevronedItems = true;
                    break;
                }
            }

            if (HasChevronedItems != hasChevronedItems)
            {
                HasChevronedItems = hasChevronedItems;
                base.LayoutCore();
            }

            if (IntegralChevronButton)
            {
                // The button gets its slot at the trailing edge of the full Bounds, outside the
                // padded layout rectangle.
                customizeButton.Layout(GetChevronButtonBounds());
            }
        }

        internal virtual Rectangle GetChevronButtonBounds()
        {
            if (RightToLeft)
            {
                return new Rectangle(Bounds.X, Bounds.Y, GetChevronButton().DesiredSize.Width, Bounds.Height);
            }
            return new Rectangle(Bounds.Right - GetChevronButton().DesiredSize.Width, Bounds.Y, GetChevronButton().DesiredSize.Width, Bounds.Height);
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            if (customizeButton.ParentItem == this)
            {
                // The button is measured first, even while frozen, so its DesiredSize is current
                // when GetLayoutRectangle and GetChevronButtonBounds read it.
                customizeButton.Measure(context);
            }

            if (temporarySize != Size.Empty)
            {
                return temporarySize;
            }

            Size size = base.MeasureCore(context);

            if (DesignMode)
            {
                size.Height = System.Math.Max(size.Height, 16);
            }

            return size;
        }

        protected internal override WidgetBase[] ExtraItems
        {
            get
            {
                // The button is reported as an extra item only while this strip is its parent.
                if (customizeButton.ParentItem == this)
                {
                    return new WidgetBase[] { customizeButton };
                }
                return base.ExtraItems;
            }
        }

        internal bool HasChevronedItems
        {
            get
            {
                return hasChevronedItems;
            }
            set
            {
                // Only an actual change calls OnHasChevronedItemsChanged.
                if (value != hasChevronedItems)
                {
                    hasChevronedItems = value;

                    OnHasChevronedItemsChanged();
                }
            }
        }

        internal virtual void OnHasChevronedItemsChanged()
        {
            // The base ties the button's visibility to whether any items are hidden; subclasses
            // can override this.
            customizeButton.Visible = HasChevronedItems;
        }

        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return new WidgetEdges(2);
            }
        }

        public override Type[] SuggestedChildTypes
        {
            get
            {
                return new Type[] 
				{
					typeof(Button), 
					typeof(Separator), 
					typeof(Label), 
					typeof(ComboBox), 
					typeof(ButtonGroup)
				};
            }
        }

        [DefaultValue(0)]
        public override int ItemSpacing
        {
            get
            {
                return base.ItemSpacing;
            }
            set
            {
                base.ItemSpacing = value;
            }
        }

        [DefaultValue(typeof(ItemJustification), "Center")]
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

        internal bool TemporaryState
        {
            get
            {
                // True from EnterTemporaryState until LeaveTemporaryState, as long as the frozen
                // size is not 0 by 0.
                return this.temporarySize != Size.Empty;
            }
        }
    }
}
