using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms.Controls;

/// <summary>
/// Represents a tabbed window used in order to select or switch between different tabs.
/// </summary>
public sealed class QuickTabImage : LayeredImage
{
    private readonly QuickTabPanel tabpanel;
    internal const int Spacer = 10;
    private const int minitemheight = 125;
    private const int minitemwidth = 131;

    /// <summary>
    /// Gets a reference to the containing <see cref="QuickTabPanel"/>.
    /// </summary>
    public QuickTabPanel TabPanel => this.tabpanel;

    /// <summary>
    /// Gets the <see cref="TabControl"/> being previewed.
    /// </summary>
    public TabControl TabControl => this.tabpanel.TabControl;

    public QuickTabImage(QuickTabPanel tabPanel)
    {
        this.tabpanel = tabPanel;
        this.BackColor = Color.FromArgb(241, 242, 245);
        ShowStage = false;
        ShowGuides = false;
        Hover = Drawing.Imaging.HoverState.Item;

        ScrollBars = ScrollBars.Vertical;
    }

    /// <summary>
    /// Loads the Layer's collection into the diagram.
    /// </summary>
    public void LoadLayers()
    {
        Layers.Clear();
        foreach (TabPage tp in this.tabpanel.TabControl.TabPages)
        {
            Layers.Add(new QuickTabLayer(tp));
        }
        CalcAutoScroll();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        Parent.Hide();
        base.OnLostFocus(e);
    }

    /// <summary>
    /// At least one column even when the client area is narrower than one item plus Spacer.
    /// </summary>
    internal int ColumnCount => (int)Math.Max(Math.Floor((float)ClientSize.Width / (ItemSize.Width + Spacer)), 1);
    internal int ColumnWidth => (ClientSize.Width / ColumnCount);

    /// <summary>
    /// Calculates the available item size based on the size of the container and the number items.
    /// </summary>
    private Size CalcItemSize()
    {
        // first, determine the defaults
        var iWidth = (float)minitemwidth;
        var iHeight = (float)minitemheight;

        // first calculate a starting width and height
        var size = (SizeF)ClientSize;
        var columns = 3; // 3 per row
        iWidth = (size.Width / columns) - Spacer;
        // e.g. a 600 by 400 area gives width 190 and height about 126.7.
        iHeight = iWidth * (size.Height / (float)size.Width);

        // recalculate according to the ratio of rows to columns
        while (((float)Layers.Count / columns) * iHeight > size.Height)
        {
            columns++;
            iWidth = size.Width / columns - Spacer;
            iHeight = iWidth * (size.Height / (float)size.Width);
        }

        // if we did too good, adjust back down
        if (iWidth < minitemwidth)
        {
            iWidth = minitemwidth;
            iHeight = iWidth * (size.Height / (float)size.Width);
        }

        return new Size((int)iWidth, (int)iHeight);
    }

    public Size ItemSize => CalcItemSize();
}
