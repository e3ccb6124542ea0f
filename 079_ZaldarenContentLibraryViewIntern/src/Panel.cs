/*
 * Provides a WinForms panel that turns on full double buffering and redraws completely on every
 * resize, which avoids flicker.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class Panel : System.Windows.Forms.Panel
{
    private IContainer components;

    public Panel()
    {
        InitializeComponent();

        SetStyle(ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.ResizeRedraw |
                 ControlStyles.OptimizedDoubleBuffer, true);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }
}
