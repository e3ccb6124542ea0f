/*
 * Shows a borderless splash window with a background image, a status line and a trademark line,
 * plus one BorderEffectWindow per edge, each DropShadowWidthPixels wide. The constructor activates
 * the four edge windows, and Dispose releases them along with the image container. UpdateStatus
 * can be called from any thread: it ignores unchanged text and otherwise hands the change to the
 * UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Dialogs;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

[ DialogAnalyticsIgnore ]
internal sealed class SplashForm : Form, ISplashForm
{
    private readonly IImageContainer backgroundImageContainer;

    private const int DropShadowWidthPixels = 4;

    private readonly BorderEffectWindow[] borderEffectWindows;

    private IContainer components;

    private MetroLabel metroLabelStatus;

    private MetroLabel metroLabelTrademarks;

    public new IntPtr Handle => base.Handle;

    public SplashForm (IProductInformation productInformation, IImageContainer backgroundImageContainer, string initialStatusText)
    {
        this.backgroundImageContainer = backgroundImageContainer;

        InitializeComponent();

        BackgroundImage = backgroundImageContainer.Image;

        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);

        // In design mode the labels keep their placeholder text and no edge windows are created,
        // so borderEffectWindows stays null.
        if (IDE.DesignMode) return;

        metroLabelTrademarks.Text = string.Format(Properties.Resources.Copyright + " " + productInformation.GetTrademarks());
        // A null or empty initial status falls back to the resource's initializing text.
        metroLabelStatus.Text     = !string.IsNullOrEmpty(initialStatusText) ? initialStatusText : Properties.Resources.InitializingDotDotDot;

        borderEffectWindows =
        [
            new BorderEffectWindow(this, BorderEffectEdge.Left, DropShadowWidthPixels),
            new BorderEffectWindow(this, BorderEffectEdge.Top, DropShadowWidthPixels),
            new BorderEffectWindow(this, BorderEffectEdge.Right, DropShadowWidthPixels),
            new BorderEffectWindow(this, BorderEffectEdge.Bottom, DropShadowWidthPixels)
        ];

        foreach (var window in borderEffectWindows)
            window.Active = true;
    }

    /// <summary>
    /// Only the location is applied, so the zero width and height are ignored; for example, a
    /// 650x400 form on a 1920x1080 screen at (0,0) lands at (635, 340).
    /// </summary>
    public void Center (Screen screen) =>
        SetBounds(screen.Bounds.Left + (screen.Bounds.Width - Width) / 2, screen.Bounds.Top + (screen.Bounds.Height - Height) / 2, 0, 0, BoundsSpecified.Location);

    public void UpdateStatus (string value)
    {
        // Returning early on unchanged text skips both the cross-thread Invoke and the repaint.
        if (metroLabelStatus.Text == value) return;

        // Invoke blocks the calling thread until the UI thread has set the text and repainted, so a
        // status update is in place before the caller continues.
        if (InvokeRequired) { Invoke(new MethodInvoker(() => UpdateStatus(value))); return; }
        metroLabelStatus.Text = value;

        Invalidate();
    }

    protected override void Dispose (bool disposing)
    {
        if (disposing) components?.Dispose();

        if (disposing)
        {
            // The empty-array fallback covers forms built in design mode, where the edge windows
            // were never created.
            foreach (var window in borderEffectWindows ?? Array.Empty<BorderEffectWindow>())
                window.Dispose();

            backgroundImageContainer.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        metroLabelTrademarks = new MetroLabel();
        metroLabelStatus = new MetroLabel();
        SuspendLayout();
        // 
        // metroLabelTrademarks
        // 
        metroLabelTrademarks.Enabled = false;
        metroLabelTrademarks.Location = new Point(36, 302);
        metroLabelTrademarks.Name = "metroLabelTrademarks";
        metroLabelTrademarks.Size = new Size(420, 68);
        metroLabelTrademarks.TabIndex = 1;
        metroLabelTrademarks.Text = "metroLabelTrademarks";
        // 
        // metroLabelStatus
        // 
        metroLabelStatus.AutoSize = true;
        metroLabelStatus.Location = new Point(36, 275);
        metroLabelStatus.Name = "metroLabelStatus";
        metroLabelStatus.Size = new Size(109, 17);
        metroLabelStatus.TabIndex = 0;
        metroLabelStatus.Text = "metroLabelStatus";
        // 
        // SplashForm
        // 
        AutoScaleMode = AutoScaleMode.None;
        BackColor = SystemColors.Control;
        ClientSize = new Size(650, 400);
        Controls.Add(metroLabelTrademarks);
        Controls.Add(metroLabelStatus);
        ForeColor = Color.White;
        FormBorderStyle = FormBorderStyle.None;
        Name = "SplashForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        TopMost = !BuildConfiguration.IsDeveloper && ! System.Diagnostics.Debugger.IsAttached;
        ResumeLayout(false);
        PerformLayout();
    }

    #region IForm Implementation

    /// <summary>
    /// These explicit members forward the IForm contract to the matching Form members.
    /// </summary>
    bool IForm.IsDisposed => IsDisposed;

    bool IForm.IsHandleCreated => IsHandleCreated;

    void IForm.Show() => Show();

    void IForm.Close() => Close();

    event EventHandler IForm.HandleDestroyed
    {
        add => HandleDestroyed += value;
        remove => HandleDestroyed -= value;
    }

    #endregion
}
