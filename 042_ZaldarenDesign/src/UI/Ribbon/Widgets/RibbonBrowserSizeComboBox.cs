/*
 * A ribbon combo box for choosing a BrowserWindowSize for the one selected shape, read and written
 * through an injected IBrowserWindowSize. The constructor adds one item per enum value. Update
 * checks and selects the item that matches the object, and a user pick writes the value back and
 * then checks again. Each path returns early unless a slide is current with exactly one shape
 * selected.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonBrowserSizeComboBox : RibbonComboBox
{
    private readonly IBrowserWindowSize browserSize;
    /// <summary>
    /// This one value is used by both DisplaySize and MeasureCore, so the box is measured at the
    /// same 100 by 22 size it is shown at.
    /// </summary>
    private readonly Size displaySize = new(100, 22);
    public RibbonBrowserSizeComboBox(IBrowserWindowSize browserWindowSize) : base()
    {
        browserSize = browserWindowSize;

        DisplaySize = displaySize;

        // The loop variable shadows the field, so inside the loop browserSize is the enum value
        // and not the interface.
        foreach(BrowserWindowSize browserSize in Enum.GetValues(typeof(BrowserWindowSize)))
        {
            Items.Add(new RibbonBrowserSizeComboItem(browserSize));
        }

        // The height allows 17 pixels per row plus 4, for example 4 values give 72.
        DropDownSize = new Size(CalculatedDropDownWidth, Items.Count * 17 + 4);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return displaySize;
    }

    public void Update()
    {
        SetCheckedItem();
    }

    private void SetCheckedItem()
    {
        // With no slide, or with anything other than one selected shape, the checks are left
        // unchanged.
        if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1) return;

        BrowserWindowSize browserWindowSize = browserSize.BrowserWindowSize;

        foreach(RibbonBrowserSizeComboItem item in Items)
        {
            if(browserWindowSize == item.WindowSize)
            {
                item.Checked = true;
                SelectedItem = item;
            }
            else
            {
                item.Checked = false;
            }
        }
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

        if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1) return;

        if(SelectedItem is RibbonBrowserSizeComboItem browserWindowSize)
        {
            // The chosen size is stored on the shape first, so the SetCheckedItem call that
            // follows reads it back and marks the same item.
            browserSize.BrowserWindowSize = browserWindowSize.WindowSize;
        }

        SetCheckedItem();
    }
}
