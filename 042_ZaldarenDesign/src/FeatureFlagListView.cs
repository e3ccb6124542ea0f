using System.Windows.Forms;
using System.ComponentModel;

namespace Zaldaren.Design;

/// <summary>
/// A more performant list view that should be in .NET Core.
/// </summary>
/// <seealso cref="System.Windows.Forms.ListView" />
public sealed class FeatureFlagListView : ListView
{
    /// <summary>
    /// Holds designer components so Dispose can release them with the control.
    /// </summary>
    private Container components;

    /// <summary>
    /// Initializes a new instance of the <see cref="FeatureFlagListView"/> class.
    /// </summary>
    public FeatureFlagListView()
    {
        InitializeComponent();
        // Turn on double buffering
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    ///  Required method for Designer support - do not modify 
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
    }

    /// <summary>
    /// Overrides the normal WndProc
    /// </summary>
    /// <param name="msg">The MSG.</param>
    protected override void WndProc(ref Message msg)
    {
        // Focus is taken before the base handler runs, so the list has focus while the scroll
        // message is processed.
        if (msg.Msg == 0x0115 /* WM_VSCROLL */ ||
            msg.Msg == 0x0114 /* WM_HSCROLL */)
        {
            // Give the control focus when it is scrolled.
            Focus();
        }
        base.WndProc(ref msg);
    }
}
