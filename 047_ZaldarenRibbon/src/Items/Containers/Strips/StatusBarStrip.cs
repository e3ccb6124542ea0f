/*
 * Lays out status bar items in a row inside a host StatusBar, drawing a 2-pixel separator after
 * each visible item and, on one strip per bar, a 12-pixel resize gripper at the trailing edge.
 * Which strip gets the gripper depends on two things: the host's ShowGripperEligible flag, and
 * whether the bar has an extended strip. If it has one, only a strip marked Extended gets the
 * gripper; if not, only a non-extended strip does. MeasureCore adds the gripper width and
 * GetLayoutRectangle removes it from the item area. OnSetCursor and OnMouseDown hit-test it, and a
 * left press on it is sent to the owning form as a window message. Marking a strip Extended turns
 * its separators off and adds an extended background.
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

#endregion

namespace Zaldaren.Ribbon.Items.Containers.Strips
{
    [Designer(typeof(StatusBarStripDesigner))]
    public class StatusBarStrip : StripLayout
    {
        /// <summary>
        /// Width in pixels of the gripper; MeasureCore, GetLayoutRectangle and GripperBounds all
        /// use it, so the space added, the space taken from items and the hit-test area agree.
        /// </summary>
        private const int GRIPPERSIZE = 12;

        /// <summary>
        /// Changed only through Extended, which also flips drawSeparators to the opposite value.
        /// </summary>
        private bool extended = false;
        private bool drawSeparators = true;

        public StatusBarStrip() : base()
        {
            // Replaces StripLayout's default of Stretch; keep the DefaultValue attributes on the
            // ItemJustification and ItemSpacing overrides in step with these two values.
            ItemJustification = ItemJustification.Center;

            ItemSpacing = 10;
        }

        protected internal override void OnSetCursor(Point position)
        {
            if (HasGripper)
            {
                if (GripperBounds.Contains(position))
                {
                    // The diagonal cursor is mirrored in right-to-left because the gripper then
                    // sits at the left edge.
                    Cursor.Current = this.RightToLeft ? Cursors.SizeNESW : Cursors.SizeNWSE;

                    return;
                }
            }

            base.OnSetCursor(position);
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && HasGripper)
            {
                if (GripperBounds.Contains(e.X, e.Y))
                {
                    // Mouse capture is released before the message goes to the form, with 0x10 or
                    // 0x11 as wParam depending on RightToLeft. Returning afterwards keeps the
                    // press from reaching base handling; if the host is in no form, it falls
                    // through to the base.
                    Win32.ReleaseCapture();
                    Form f = (Form)HostControl.FindForm();
                    if (f != null)
                    {
                        Cursor.Current = RightToLeft ? Cursors.SizeNESW : Cursors.SizeNWSE;
                        Win32.SendMessage(f.Handle, 0xA1, (System.IntPtr)(RightToLeft ? 0x10 : 0x11), System.IntPtr.Zero);
                        return;
                    }
                }
            }

            base.OnMouseDown(e);
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            Size size = base.MeasureCore(context);

            if (HasGripper)
            {
                // The host is asked for enough width for the items plus the gripper.
                size.Width += GRIPPERSIZE;
            }

            return size;
        }

        protected override Rectangle GetLayoutRectangle()
        {
            Rectangle r = base.GetLayoutRectangle();

            if (HasGripper)
            {
                // In right-to-left the gripper is at the left, so items start 12 pixels further
                // right; otherwise only the width shrinks, taking the 12 pixels from the right.
                if (RightToLeft)
                {
                    r.X += GRIPPERSIZE;
                }

                r.Width -= GRIPPERSIZE;
            }

            return r;
        }

        protected internal override bool CanBeParentedTo(ParentWidgetBase parent)
        {
            // Any parent other than a StatusBarRoot is refused.
            return parent is Zaldaren.Ribbon.Items.Specialized.StatusBarRoot;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // If the host StatusBar holds this strip as MainStrip or ExtendedStrip, that slot
                // is cleared, so the bar keeps no reference to a disposed strip; both slots are
                // checked independently.
                Zaldaren.Ribbon.Controls.StatusBar sb = HostControl as Zaldaren.Ribbon.Controls.StatusBar;
                if (sb != null)
                {
                    if (sb.MainStrip == this)
                    {
                        sb.MainStrip = null;
                    }
                    if (sb.ExtendedStrip == this)
                    {
                        sb.ExtendedStrip = null;
                    }
                }
            }

            base.Dispose(disposing);
        }

        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            if (HasGripper)
            {
                context.Renderer.DrawStatusBarGripper(context, GripperBounds);
            }
        }

        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            // Extended strips get an extra background drawn over the base one, mirrored for
            // right-to-left.
            if (Extended)
            {
                context.Renderer.DrawStatusBarExtendedBackground(context.Graphics, Bounds, true, RightToLeft);
            }

            if (DrawSeparators)
            {
                foreach (WidgetBase item in Items)
                {
                    if (item.Visible && !item.HiddenFromCurrentView)
                    {
                        // Each separator is centred in the spacing gap on the item's trailing
                        // side: with ItemSpacing 10 and an item whose right edge is 100, left =
                        // 100 + 5 - 1 = 104, so the 2-pixel bar covers 104 and 105. In
                        // right-to-left it sits before the item's left edge. The last visible item
                        // also gets one.
                        int left = Convert.ToInt32(RightToLeft ? item.Bounds.Left - ((double)ItemSpacing / 2) - 1 : item.Bounds.Right + ((double)ItemSpacing / 2) - 1);
                        Rectangle bounds = new Rectangle(left, this.BoundsWithoutPadding.Y, 2, this.BoundsWithoutPadding.Height);
                        context.Renderer.DrawStatusBarSeparator(context, bounds);
                    }
                }
            }
        }

        private Rectangle GripperBounds
        {
            get
            {
                if (HasGripper)
                {
                    if (RightToLeft)
                    {
                        return new Rectangle(Bounds.X, Bounds.Y, GRIPPERSIZE, Bounds.Height);
                    }
                    return new Rectangle(Bounds.Right - GRIPPERSIZE, Bounds.Y, GRIPPERSIZE, Bounds.Height);
                }
                else
                {
                    return Rectangle.Empty;
                }
            }
        }

        private bool HasGripper
        {
            get
            {
                // True only when the host is a StatusBar that allows a gripper, and either an
                // extended strip exists and this strip is extended, or none exists and this strip
                // is not.
                return (StatusBar != null && StatusBar.ShowGripperEligible) && ((StatusBar.ExtendedStrip != null && Extended) || (StatusBar.ExtendedStrip == null && !Extended));
            }
        }

        private Zaldaren.Ribbon.Controls.StatusBar StatusBar
        {
            get
            {
                return HostControl as Zaldaren.Ribbon.Controls.StatusBar;
            }
        }

        [Category("Appearance"), DefaultValue(true), Description("Indicates whether separators are drawn after each item.")]
        public bool DrawSeparators
        {
            get
            {
                return drawSeparators;
            }
            set
            {
                drawSeparators = value;

                // The ItemSpacing getter depends on this flag, so measurement is invalidated.
                InvalidateMeasure(false);
            }
        }

        [DefaultValue(10)]
        public override int ItemSpacing
        {
            get
            {
                if (DrawSeparators)
                {
                    // While separators are on, the reported spacing never drops below 2, the
                    // separator width. StripLayout's layout and measuring read its own field
                    // rather than this property, so this minimum affects separator placement here,
                    // not item positions.
                    return System.Math.Max(base.ItemSpacing, 2);
                }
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

        internal bool Extended
        {
            get
            {
                return extended;
            }
            set
            {
                if (value != extended)
                {
                    // Extending turns separators off and un-extending turns them on, replacing any
                    // DrawSeparators value set earlier; assigning the current state does nothing.
                    extended = value;
                    InvalidateMeasure(false);
                    DrawSeparators = !value;
                }
            }
        }

        public override Type[] SuggestedChildTypes
        {
            get
            {
                return new Type[] {
					typeof(Label),
					typeof(ButtonGroup),
					typeof(Hyperlink),
					typeof(Slider),
					typeof(ProgressBar)
				};
            }
        }

        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return new WidgetEdges(4, 0, 4, 0);
            }
        }
    }
}
