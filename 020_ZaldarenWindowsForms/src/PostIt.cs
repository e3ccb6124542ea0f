/*
 * Draws a panel as a note card: a dashed border, a gradient title bar carrying the title text, a
 * gradient content area and a drop shadow. Each appearance setter stores its value and calls
 * Invalidate only when the value changes, and OnPaint reads the fields back to repaint everything.
 * The shadow mode decides how much of the control is reserved along the right and bottom edges,
 * and DockPadding is kept in step with it and with the title height so docked children land inside
 * the content area. Shadow art comes from two bitmaps fetched through Resources.GetSharedImage
 * when each instance is created.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Windows.Forms
{

    public class PostIt : System.Windows.Forms.Panel
    {

        #region Constructors

        public PostIt()
        {
            InitializeComponent();

            // Together these styles make the control paint itself in one off-screen pass with no
            // separate background erase, and repaint on every size change, which the stretched
            // fills and shadow need.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // With the default simple shadow this reserves the title height on top, 2 pixels on
            // the left, 8 on the right and 9 at the bottom.
            DockPadding.Top = titleheight;
            DockPadding.Left = 2;
            DockPadding.Right = 2 + ShadowWidth;
            DockPadding.Bottom = 2 + ShadowHeight;
        }

        #endregion

        #region Fields

        /// <summary>
        /// ShadowHeight returns this when SimpleShadow is false, reserving room below the card for
        /// the complex shadow image.
        /// </summary>
        private const int shadowheight = 15;
        private const int shadowwidth = 104;

        #endregion

        #region Properties

        // Layout //

        [Category("Appearance"), Description("Set height of title bar.")]
        public int TitleHeight
        {
            get
            {
                return titleheight;
            }
            set
            {
                if (titleheight != value)
                {
                    titleheight = value;
                    // The padding follows the height so docked children stay below the title bar;
                    // the value is not range-checked here.
                    DockPadding.Top = value;
                    Invalidate();
                }
            }
        }

        // Title //

        private int titleheight = 26;

        [Category("Appearance"), Description("Set the title starting color.")]
        public System.Drawing.Color TitleColor1
        {
            get
            {
                return titlecolor1;
            }
            set
            {
                if (titlecolor1 != value)
                {
                    titlecolor1 = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Color titlecolor1 = System.Drawing.Color.FromArgb(147, 164, 200);

        [Category("Appearance"), Description("Set the title ending color.")]
        public System.Drawing.Color TitleColor2
        {
            get
            {
                return titlecolor2;
            }
            set
            {
                if (titlecolor2 != value)
                {
                    titlecolor2 = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Color titlecolor2 = System.Drawing.Color.FromArgb(213, 218, 228);

        [Category("Appearance"), Description("The title displayed on the top of the control.")]
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // The static string.Equals treats two nulls as equal and null against text as
                // different, so assigning null raises no exception.
                if (!string.Equals(title, value))
                {
                    title = value;
                    Invalidate();
                }
            }
        }

        private string title = "Pane";

        [Category("Appearance"), Description("Set the color of the title text.")]
        public System.Drawing.Color TitleForeColor
        {
            get
            {
                return titleforecolor;
            }
            set
            {
                if (titleforecolor != value)
                {
                    titleforecolor = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Color titleforecolor = System.Drawing.Color.White;

        [Category("Appearance"), Description("The font used to draw the title.")]
        public System.Drawing.Font TitleFont
        {
            get
            {
                // A null font falls back to the per-instance Tahoma 10 bold default, so assigning
                // null restores it; unlike the other setters, the setter invalidates even when the
                // same font is assigned again.
                if (titlefont == null)
                {
                    return _defaulttitlefont;
                }
                return titlefont;
            }
            set
            {
                titlefont = value;
                Invalidate();
            }
        }

        private System.Drawing.Font titlefont;
        private System.Drawing.Font _defaulttitlefont = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Bold);

        // Content //

        [Category("Appearance"), Description("Set the content starting color.")]
        public System.Drawing.Color ContentColor1
        {
            get
            {
                return contentcolor1;
            }
            set
            {
                if (contentcolor1 != value)
                {
                    contentcolor1 = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Color contentcolor1 = System.Drawing.Color.FromArgb(245, 245, 245);

        [Category("Appearance"), Description("Set the content ending color.")]
        public System.Drawing.Color ContentColor2
        {
            get
            {
                return contentcolor2;
            }
            set
            {
                if (contentcolor2 != value)
                {
                    contentcolor2 = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Color contentcolor2 = System.Drawing.Color.FromArgb(253, 253, 253);

        // Border //

        [Category("Appearance"), Description("Set the border color.")]
        public System.Drawing.Color BorderColor
        {
            get
            {
                return bordercolor;
            }
            set
            {
                if (bordercolor != value)
                {
                    bordercolor = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Color bordercolor = System.Drawing.Color.FromArgb(169, 169, 169);

        [Category("Appearance"), Description("Set the border dash style.")]
        public System.Drawing.Drawing2D.DashStyle BorderDashStyle
        {
            get
            {
                return borderdashstyle;
            }
            set
            {
                if (borderdashstyle != value)
                {
                    borderdashstyle = value;
                    Invalidate();
                }
            }
        }

        private System.Drawing.Drawing2D.DashStyle borderdashstyle = DashStyle.Dash;

        // Shadow //

        [Category("Appearance"), Description("Set the shadow style to simple.")]
        public bool SimpleShadow
        {
            get
            {
                return simpleshadow;
            }
            set
            {
                if (simpleshadow != value)
                {
                    simpleshadow = value;
                    // Simple mode adds 6 on the right and 7 at the bottom, complex mode adds
                    // nothing on the right and 15 at the bottom, so switching to complex moves
                    // Right from 8 to 2 and Bottom from 9 to 17.
                    DockPadding.Right = 2 + ShadowWidth;
                    DockPadding.Bottom = 2 + ShadowHeight;
                    Invalidate();
                }
            }
        }

        private bool simpleshadow = true;

        private int ShadowHeight
        {
            get
            {
                if (SimpleShadow) {
                    return 7;
                }
                return shadowheight;
            }
        }

        private int ShadowWidth
        {
            get
            {
                if (SimpleShadow) {
                    return 6;
                }
                return 0;
            }
        }

        #endregion

        #region Fields

        private System.ComponentModel.Container components = null;

        private System.Drawing.Bitmap shadow = (System.Drawing.Bitmap)Resources.GetSharedImage("DropShadow.png");
        private System.Drawing.Bitmap complexshadow = (System.Drawing.Bitmap)Resources.GetSharedImage("Shadow.png");

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Clearing the reference after disposal keeps a second Dispose call from disposing
                // the default font again.
                if (_defaulttitlefont != null)
                {
                    _defaulttitlefont.Dispose();
                    _defaulttitlefont = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {

            Graphics g = e.Graphics;

            // Client area

            System.Drawing.Rectangle r = this.ClientRectangle;

            // Draw simple dropshadow //

            if (SimpleShadow)
            {

                // Shadow Bottom //

                int x = (int)System.Math.Min(r.Width / 2, shadow.Width / 2);

                // The bottom strip is built from three slices of the bitmap's last 7 rows: x is
                // half the narrower of control and bitmap, the left slice copies columns 0 to x,
                // the right slice copies the x columns starting at x, and the middle is stretched
                // from a 4-pixel column at x. A 300-wide control with a 200-wide bitmap gives x =
                // 100, with the middle 100 pixels stretched.
                g.DrawImage(shadow, new Rectangle(0, r.Height - 7, x, 7), new Rectangle(0, shadow.Height - 7, x, 7), GraphicsUnit.Pixel);
                g.DrawImage(shadow, new Rectangle(x, r.Height - 7, r.Width - x * 2, 7), new Rectangle(x, shadow.Height - 7, 4, 7), GraphicsUnit.Pixel);
                g.DrawImage(shadow, new Rectangle(r.Width - x, r.Height - 7, x, 7), new Rectangle(x, shadow.Height - 7, x, 7), GraphicsUnit.Pixel);

                // Shadow Right //

                int y = (int)System.Math.Min(r.Height / 2, shadow.Height / 2);

                // The right strip does the same vertically in the last 6 columns, and its lower
                // piece of y - 7 rows stops 7 short of the bottom, leaving the corner to the
                // bottom strip.
                g.DrawImage(shadow, new Rectangle(r.Width - 6, 0, 6, y), new Rectangle(shadow.Width - 6, 0, 6, y), GraphicsUnit.Pixel);
                g.DrawImage(shadow, new Rectangle(r.Width - 6, y, 6, r.Height - y * 2), new Rectangle(shadow.Width - 6, y, 6, 4), GraphicsUnit.Pixel);
                g.DrawImage(shadow, new Rectangle(r.Width - 6, r.Height - y, 6, y - 7), new Rectangle(shadow.Width - 6, y, 6, y - 7), GraphicsUnit.Pixel);
            }

            // Client area minus shadow
            r.Height = r.Height - ShadowHeight;
            // With the shadow strip removed, r is the card itself; with the simple shadow a
            // 300×200 control gives 294×193.
            r.Width = r.Width - ShadowWidth;

            // Draw border

            using (Pen pen = new Pen(bordercolor))
            {
                pen.DashStyle = borderdashstyle;
                // DrawRectangle's outline reaches one pixel past the given width and height, so
                // subtracting 1 keeps the right and bottom lines inside r.
                g.DrawRectangle(pen, r.Left, r.Top, r.Width - 1, r.Height - 1);
            }

            // The one-pixel inset on every side keeps the title and content fills inside the
            // border.
            r.Inflate(-1, -1);

            // Draw Titlebar //

            System.Drawing.Rectangle titlebar = new Rectangle(r.Left, r.Top, r.Width, titleheight);

            using (Zaldaren.Drawing.Drawing2D.LinearBrush brush = new Zaldaren.Drawing.Drawing2D.LinearBrush(r, titlecolor1, titlecolor2, LinearGradientMode.Horizontal))
            {
                g.FillRectangle(brush.Brush, titlebar);
            }

            using (StringFormat format = new StringFormat())
            {
                // The title stays on one line, centered vertically and cut with an ellipsis when
                // too long, within a bar narrowed by 10 pixels on each side.
                format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
                format.LineAlignment = System.Drawing.StringAlignment.Center;
                format.FormatFlags = format.FormatFlags | System.Drawing.StringFormatFlags.NoWrap;
                titlebar.Inflate(-10, 0);

                // The title font is cloned and passed to Fonts.ScaleFont, and that result is what
                // gets drawn; both are disposed after the call, leaving TitleFont itself
                // untouched.
                using (System.Drawing.Font f = (System.Drawing.Font)this.TitleFont.Clone())
                using (System.Drawing.Font f1 = Fonts.ScaleFont(f))
                using (System.Drawing.SolidBrush titlebrush = new System.Drawing.SolidBrush(TitleForeColor))
                {
                    g.DrawString(title, f1, titlebrush, titlebar, format);
                }
            }

            // Moving r below the title bar leaves the content area: the 294×193 card, inset to
            // 292×191 at (1, 1), becomes 292×165 at y = 27 with the default 26-pixel title.
            r.Height -= titleheight;
            r.Offset(0, titleheight);

            // Draw Contentarea //

            using (Zaldaren.Drawing.Drawing2D.LinearBrush brush = new Zaldaren.Drawing.Drawing2D.LinearBrush(r, contentcolor1, contentcolor2, LinearGradientMode.Horizontal))
            {
                g.FillRectangle(brush.Brush, r);
            }

            // Draw Complex dropshadow //

            if (!SimpleShadow)
            {

                // Shadow
                r = new Rectangle(r.Left + 3, r.Bottom + 1, complexshadow.Width, complexshadow.Height);

                // The complex shadow is drawn at its own size, 3 pixels right of the content's
                // left edge and 1 below its bottom, inside the 15-pixel strip reserved below the
                // card.
                g.DrawImage(complexshadow, r.Left, r.Top, complexshadow.Width, complexshadow.Height);
            }
            // The base call comes last so that Paint event handlers draw over the finished card.
            base.OnPaint(e);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

    }

}
