/*
 * Provides the large, double-buffered preview title label. Its back and fore colours come from the
 * supplied colour table, and it uses a 24 px device-independent font.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class PreviewLabel : Label
{
    private IContainer components;

    public PreviewLabel(IMetroColorTable colorTable)
    {
        InitializeComponent();

        SetStyle(ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.ResizeRedraw |
                 ControlStyles.OptimizedDoubleBuffer, true);

        // Without this style, a transparent LabelBackColor would not be accepted as BackColor.
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        BackColor = colorTable.LabelBackColor;
        ForeColor = colorTable.LabelForeColor;
        Font = new DeviceIndependentFont(MetroTheme.Fontname, 24, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 1, null, true);
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        // Refresh repaints at once rather than waiting for the next paint message, so a new name
        // shows immediately.
        this.Refresh();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }
}
