using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// A thin borderless window that lies along one edge of a form and draws its drop shadow. It
/// follows the form as it moves, resizes, shows and hides, and shows only while
/// <see cref="Active"/> is set.
/// </summary>
internal sealed class BorderEffectWindow : IDisposable
{
    private readonly Form owner;
    private readonly BorderEffectEdge edge;
    private readonly int size;
    private ShadowForm window;
    private bool active;

    public BorderEffectWindow(Form owner, BorderEffectEdge edge, int size)
    {
        this.owner = owner;
        this.edge = edge;
        this.size = size;

        owner.LocationChanged += Owner_Changed;
        owner.SizeChanged += Owner_Changed;
        owner.VisibleChanged += Owner_Changed;
        owner.HandleDestroyed += Owner_HandleDestroyed;
    }

    /// <summary>Whether the shadow shows (while the owner is visible and not minimised or maximised).</summary>
    public bool Active
    {
        get => active;
        set
        {
            active = value;
            Update();
        }
    }

    public void Dispose()
    {
        owner.LocationChanged -= Owner_Changed;
        owner.SizeChanged -= Owner_Changed;
        owner.VisibleChanged -= Owner_Changed;
        owner.HandleDestroyed -= Owner_HandleDestroyed;
        window?.Dispose();
        window = null;
    }

    /// <summary>The shadow's bounds on the screen, beside the owner's edge.</summary>
    private Rectangle ShadowBounds
    {
        get
        {
            Rectangle b = owner.Bounds;
            switch (edge)
            {
                case BorderEffectEdge.Left:
                    return new Rectangle(b.Left - size, b.Top - size, size, b.Height + 2 * size);
                case BorderEffectEdge.Top:
                    return new Rectangle(b.Left, b.Top - size, b.Width, size);
                case BorderEffectEdge.Right:
                    return new Rectangle(b.Right, b.Top - size, size, b.Height + 2 * size);
                default:
                    return new Rectangle(b.Left, b.Bottom, b.Width, size);
            }
        }
    }

    private void Owner_Changed(object sender, EventArgs e) => Update();

    private void Owner_HandleDestroyed(object sender, EventArgs e)
    {
        window?.Dispose();
        window = null;
    }

    private void Update()
    {
        bool show = active && owner.Visible && owner.IsHandleCreated && owner.WindowState == FormWindowState.Normal;
        if (!show)
        {
            if (window != null && window.Visible)
                window.Hide();
            return;
        }

        if (window == null || window.IsDisposed)
            window = new ShadowForm(edge);
        window.Bounds = ShadowBounds;
        if (!window.Visible)
            window.Show(owner);
        window.Invalidate();
    }

    private sealed class ShadowForm : Form
    {
        private readonly BorderEffectEdge edge;

        public ShadowForm(BorderEffectEdge edge)
        {
            this.edge = edge;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.White;
            Opacity = 0.3;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_TOOLWINDOW = 0x80;
                const int WS_EX_NOACTIVATE = 0x08000000;
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            // Dark next to the form, fading outwards.
            LinearGradientMode mode = edge is BorderEffectEdge.Left or BorderEffectEdge.Right
                ? LinearGradientMode.Horizontal
                : LinearGradientMode.Vertical;
            bool darkFirst = edge is BorderEffectEdge.Right or BorderEffectEdge.Bottom;
            using var brush = new LinearGradientBrush(r, darkFirst ? Color.Gray : Color.White, darkFirst ? Color.White : Color.Gray, mode);
            e.Graphics.FillRectangle(brush, r);
        }
    }
}
