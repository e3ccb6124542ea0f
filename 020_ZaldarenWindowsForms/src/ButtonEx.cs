/*
 * A panel drawn as a flat button that can show hover and pressed states, acting by default as one
 * option in a group where only one sibling ButtonEx is pressed at a time. The window procedure
 * drives the state: mouse movement and focus set hover, mouse leave and focus loss clear it, and a
 * left-button press focuses the button and toggles Down. Setting Down resets every ButtonEx under
 * the same parent, using the shared updating flag so their setters don't recurse, unless
 * AllowAllDown is set. Every assigned Image also gets a grayscale copy, shown while hovered and
 * when the button is disabled.
 */
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Configuration;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms
{
    public class ButtonEx : Panel
    {
        #region Data

        bool allowalldown;
        internal bool mousehover;
        protected bool updating;
        private Color hovercolor = Color.FromArgb(49, 106, 197);
        private Color downcolor = ZaldarenColors.ControlHoverBackColor;
        bool down;
        bool allowdown = true;
        /// <summary>
        /// One brush is kept for the control's lifetime and recoloured before each fill instead of
        /// being created on every paint.
        /// </summary>
        readonly SolidBrush brush = new SolidBrush(Color.FromArgb(63, 63, 63));
        private Image image;
        private Image grayimage;
        public bool showfocusrect = true;
        /// <summary>
        /// Taken from the application-wide provider when the button is constructed; Tooltip sends
        /// its text to it.
        /// </summary>
        private IToolTipProvider tooltipprovider = ZaldarenApplication.ToolTipProvider;

        private string tooltip = string.Empty;

        #endregion Data
        #region Constructors

        public ButtonEx()
        {
            Width = 30;
            Height = 30;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            // Selectable together with TabStop lets the button take keyboard focus, which
            // OnKeyDown and the focus messages in WndProc rely on.
            SetStyle(ControlStyles.Selectable, true);
            UpdateStyles();
            BackColor = Color.Transparent;
            TabStop = true;
            Cursor = Cursors.Hand;
        }

        #endregion Constructors
        #region Properties

        public bool ShowFocusRect
        {
            get { return showfocusrect; }
            set { showfocusrect = value; }
        }

        protected override bool ShowFocusCues
        {
            get
            {
                // Focus cues follow ShowFocusRect instead of the system's keyboard-cue setting.
                return showfocusrect;
            }
        }

        public bool AllowAllDown
        {
            get { return allowalldown; }
            // Turning this off runs UpdateParentButtons at once, which releases every sibling
            // button, this one included; turning it on makes that call return immediately.
            set { allowalldown = value; UpdateParentButtons(); }
        }

        protected bool MouseHovered
        {
            get { return mousehover; }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
            {
                // The keyboard raises Click but does not toggle Down; only a left mouse press in
                // WndProc toggles it.
                OnClick(System.EventArgs.Empty);
            }
        }

        public bool Down
        {
            get { return down; }
            set
            {
                // While the parent is resetting its buttons the updating flag is set, so only the
                // field changes and no further reset or repaint starts.
                down = value;
                if (!updating)
                {
                    UpdateParentButtons();
                    // The value is stored again because UpdateParentButtons has just set this
                    // button to false along with its siblings. Example: pressing B while A is down
                    // sets B true, clears A and B, then restores B to true. Setting Down to false
                    // the same way leaves every sibling released.
                    down = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The work is split into four passes: all siblings are marked updating first, so that
        /// setting Down to false in the second pass only writes the field instead of starting a
        /// nested reset; the flags are then cleared and every sibling is repainted.
        /// </summary>
        void UpdateParentButtons()
        {
            if (allowalldown)
            {
                return;
            }
            if (Parent != null)
            {
                for (int i = 0; i < Parent.Controls.Count; i++)
                {
                    if (Parent.Controls[i] is ButtonEx)
                    {
                        (Parent.Controls[i] as ButtonEx).updating = true;
                    }
                }
                for (int i = 0; i < Parent.Controls.Count; i++)
                {
                    if (Parent.Controls[i] is ButtonEx)
                    {
                        (Parent.Controls[i] as ButtonEx).Down = false;
                    }
                }
                for (int i = 0; i < Parent.Controls.Count; i++)
                {
                    if (Parent.Controls[i] is ButtonEx)
                    {
                        (Parent.Controls[i] as ButtonEx).updating = false;
                    }
                }
                for (int i = 0; i < Parent.Controls.Count; i++)
                {
                    if (Parent.Controls[i] is ButtonEx)
                    {
                        (Parent.Controls[i] as ButtonEx).Invalidate();
                    }
                }
            }
        }

        public bool AllowDown
        {
            get { return allowdown; }
            set
            {
                allowdown = value;
                if (!value)
                {
                    // Disabling pressing also releases the button, which through the Down setter
                    // releases its siblings too.
                    Down = false;
                }
            }
        }
        #endregion Properties
        #region Messages

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0200:	// WM_MOUSEMOVE 
                case 0x0007:	// WM_SETFOCUS 
                    SetHover();
                    break;

                case 0x02A3:	// WM_MOUSELEAVE 
                case 0x0008:	// WM_KILLFOCUS 
                    ClearHover();
                    break;

                case 0x0201:	// WM_LBUTTONDOWN 
                    Focus();
                    if (AllowDown)
                    {
                        Down = !Down;
                    }
                    break;
            }
            // Every message still reaches the base procedure, so normal mouse, focus and Click
            // handling continue after the state updates.
            base.WndProc(ref m);
        }


        #endregion Messages

        protected void ClearHover()
        {
            mousehover = false;
            Invalidate();
        }

        protected void SetHover()
        {
            mousehover = true;
            Invalidate();
        }

        public static Image ConvertToGrayscale(Image img)
        {
            // A null image gives a null grayscale image, which Image uses to clear the gray copy.
            if (img == null)
            {
                return (null);
            }

            // Create a compatible image
            using (Bitmap bmp = new Bitmap(img.Width, img.Height))
            {
                // Drawing into a new Bitmap of the same size turns any Image into a Bitmap for
                // CreateGrayScale; that temporary bitmap is disposed once the grayscale result is
                // made.
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    // Draw the image onto the new bitmap.
                    gfx.DrawImage(img, 0, 0, bmp.Width, bmp.Height);
                }

                // Create a gray scale image
                return (bmp.CreateGrayScale());
            }
        }


        public Color HoverColor { get { return hovercolor; } set { hovercolor = value; } }

        public Color DownColor { get { return downcolor; } set { downcolor = value; } }

        protected override void OnPaint(PaintEventArgs e)
        {

            // Pressed takes precedence over hover: the whole client area is filled with DownColor.
            if (Down)
            {
                brush.Color = DownColor;
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            else
            {
                if (mousehover)
                {
                    if (grayimage != null)
                    {
                        var imgRect = new Rectangle((Width - grayimage.Width) / 2, (Height - grayimage.Height) / 2, grayimage.Width, grayimage.Height);

                        // Example: a 16x16 gray image on a 30x30 button is centred at (7,7) and
                        // drawn one pixel larger on each side, at (6,6,18,18).
                        imgRect.Inflate(1, 1);

                        e.Graphics.DrawImage(grayimage, imgRect);
                    }
                    else
                    {
                        brush.Color = HoverColor;
                        e.Graphics.FillRectangle(brush, ClientRectangle);
                    }
                }
                else
                {
                    // Filling with the transparent brush leaves what the background paint has
                    // already drawn unchanged.
                    e.Graphics.FillRectangle(Brushes.Transparent, ClientRectangle);
                }
            }

            if (Image != null)
            {
                if (Enabled)
                {
                    // The enabled image is drawn after the state fill, so it appears on top of the
                    // pressed colour or the enlarged hover image.
                    DrawEnabledImage(e);
                }
                else
                {
                    if (grayimage != null)
                    {
                        e.Graphics.DrawImage(grayimage, (Width - grayimage.Width) / 2, (Height - grayimage.Height) / 2, grayimage.Width, grayimage.Height);
                    }
                }
            }
        }

        protected virtual void DrawEnabledImage(PaintEventArgs e)
        {
            // Centred using whole-number division: a 16-pixel image on a 30-pixel button starts at
            // (30-16)/2 = 7.
            e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
        }

        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                if (value == null & image != null)
                {
                    // Clearing the image disposes the old one, so an image given to the button
                    // must not be used elsewhere afterwards.
                    image.Dispose();
                    image = null;
                }
                else
                {
                    image = value;
                }
                if (grayimage != null)
                {
                    grayimage.Dispose();
                    grayimage = null;
                }
                // The gray copy is rebuilt on every assignment, the previous one having been
                // disposed, so it always matches the current image.
                grayimage = ConvertToGrayscale(image);
                Invalidate();
            }
        }

        public IToolTipProvider ToolTipProvider
        {
            get
            {
                return tooltipprovider;
            }
            set
            {
                tooltipprovider = value;
            }
        }

        public virtual string Tooltip
        {
            get
            {
                return tooltip;
            }
            set
            {
                tooltip = value;
                // Outside the designer the text is also pushed to the provider; with no provider
                // only the field is kept.
                if (!IDE.DesignMode && ToolTipProvider != null)
                {
                    ToolTipProvider.SetToolTip(this, value,false);
                }
            }
        }
    }
}
