/*
 * Provides a panel that overlays the owning TabControl's page area and hosts a QuickTabImage inset
 * by a 20 px margin. ShowPage can reload the image's layers first. It then reparents the panel
 * beside the tab control, sizes it to the page bounds, brings it to the front and focuses the
 * image. The background is painted in one buffered pass: a vertical gradient, a drop shadow and a
 * rounded rectangle.
 */
namespace Zaldaren.Windows.Forms.Controls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Drawing2D;
    using Zaldaren.Drawing.Imaging;

    /// <summary>
    /// Represents a visual tool that displays a list of open tab pages as a collection of small images.
    /// </summary>
    /// <remarks>The visibility of a QuickTabPanel is synchronized with the HandleCreated and Shown events of it's owning <see cref="Zaldaren.Windows.Forms.Controls.TabControl"/>.</remarks>
    public sealed class QuickTabPanel : Panel
    {
        #region Constants (1)

        private const int margin = 20;

        #endregion Constants

        #region Fields (2)

        private readonly TabControl tabcontrol;
        private readonly QuickTabImage image;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="Zaldaren.Windows.Forms.Controls.QuickTabPanel" /> class.
        /// </summary>
        /// <param name="tabControl">The tab control.</param>
        public QuickTabPanel(TabControl tabControl)
        {
            this.tabcontrol = tabControl;

            // The image child is created only outside design mode.
            if (Zaldaren.Configuration.IDE.DesignMode == false)
            {
                this.image = new QuickTabImage(this);
                this.image.Parent = this;
                // The 40 subtracted is twice the margin, and anchoring on all sides keeps the
                // image 20 px inside as the panel resizes.
                this.image.SetBounds(margin, margin, this.Width - 40, this.Height - 40);
                this.image.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
            }
        }

        #endregion Constructors

        #region Properties (1)

        public TabControl TabControl => this.tabcontrol;

        #endregion Properties

        #region Methods (3)

        public void ShowPage()
        {
            this.ShowPage(true);
        }

        public void ShowPage(bool load)
        {
            if (load)
            {
                this.image.LoadLayers();
            }

            // Page bounds are offset by the tab control's location, converting them into the
            // shared parent's coordinates so the panel covers exactly the page area.
            this.Parent = this.TabControl.Parent;

            Rectangle r = this.TabControl.TabPageBounds;
            r.Offset(this.TabControl.Location);

            this.Bounds = r;

            this.Show();
            this.BringToFront();

            this.image.Focus();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            Rectangle r = this.ClientRectangle;

            // Buffer allocation is skipped for an empty client area.
            if (r.Width > 0 && r.Height > 0)
            {
                using (var buff = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(pevent.Graphics, r))
                {
                    Graphics g = buff.Graphics;

                    using (var background = new LinearBrush(r, Color.White, Color.FromArgb(198, 203, 216), LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(background.Brush, r);
                    }

                    Rectangle border = r;

                    border.Inflate(-20, -10);
                    ImagingHelper.DrawDropShadow(g, border, r, true);

                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    // The corner radius is 12 and the arcs sit 10 px inside the edges; w + 1 keeps
                    // the right and bottom arcs inside. For a 400x300 client area, nx = 365 and ny
                    // = 265, with the arcs added clockwise from the top right.
                    int d = 12;
                    int w = d * 2, h = d * 2;

                    int mx = r.Left + 10;
                    int nx = r.Right - 10 - (w + 1);

                    int my = r.Top + 10;
                    int ny = r.Bottom - 10 - (h + 1);

                    using (var path = new GraphicsPath())
                    {
                        path.AddArc(nx, my, w, h, 270, 90);
                        path.AddArc(nx, ny, w, h, 360, 90);
                        path.AddArc(mx, ny, w, h, 90, 90);
                        path.AddArc(mx, my, w, h, 180, 90);
                        path.CloseAllFigures();

                        using (var brush = new SolidBrush(Color.FromArgb(241, 242, 245)))
                        {
                            g.FillPath(brush, path);
                        }

                        using (var p = new Pen(Color.FromArgb(171, 174, 184)))
                        {
                            g.DrawPath(p, path);
                        }
                    }

                    // Copies the finished buffer to the control's graphics in one step.
                    buff.Render();
                }
            }
        }

        #endregion Methods
    }
}
