/*
 * Designer for a Menu laid out as a strip, with border and arrow adornments off. It paints an
 * underlined blue "New MenuItem" link in a band along the bottom of the menu and shows a hand
 * cursor over that band. Clicking the band adds a MenuItem. Setting component defaults also adds
 * one MenuItem, so a new menu starts with an item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Design
{
    internal class MenuStripDesigner : StripLayoutDesigner
    {
        public MenuStripDesigner()
        {
            DrawBorder = false;
            DrawArrow = false;
        }

        public override void DrawAdornments(RenderingContext context)
        {
            base.DrawAdornments(context);
            using (Font f = new Font(MenuStrip.Font, FontStyle.Underline))
            {
                IndependentText.DrawText(context.Graphics, "New MenuItem", f, NewItemBounds, context.StandardNearsideText, Color.Blue);
            }
        }

        Rectangle NewItemBounds
        {
            get
            {
                // The band is the bottom 22 pixels of the unpadded bounds, narrowed by 32 pixels
                // on the leading side. For bounds (0, 0, 200, 100) it is (32, 78, 168, 22) left to
                // right and (0, 78, 168, 22) right to left.
                Rectangle bounds = MenuStrip.BoundsWithoutPadding;
                bounds.Y = bounds.Bottom - 22;
                bounds.Height = 22;
                bounds.Width -= 32;
                if (!MenuStrip.RightToLeft)
                {
                    bounds.X += 32;
                }
                return bounds;
            }
        }

        internal protected override void OnMouseDown(System.Drawing.Point position)
        {
            // Clicks inside the band return early, so base mouse handling never sees them.
            if (NewItemBounds.Contains(position))
            {
                AddWidgetCore(typeof(Items.Menuing.MenuItem));
                return;
            }
            base.OnMouseDown(position);
        }

        internal protected override void OnSetCursor(System.Drawing.Point position)
        {
            if (NewItemBounds.Contains(position))
            {
                Cursor.Current = Cursors.Hand;
                return;
            }
            base.OnSetCursor(position);
        }
        
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            AddWidgetCore(typeof(Items.Menuing.MenuItem));
        }

        private Items.Menuing.Menu MenuStrip
        {
            get { return Component as Items.Menuing.Menu; }
        }
    }
}
