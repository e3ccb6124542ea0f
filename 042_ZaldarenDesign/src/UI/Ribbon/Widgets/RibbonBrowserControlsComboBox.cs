/*
 * A ribbon combo box for choosing a BrowserControls value for the one selected shape, read and
 * written through an injected IBrowserControls. The constructor adds one item per enum value.
 * Update marks the item that matches the object's current value, and a user pick writes the chosen
 * value back and then marks it again. Both paths return early unless a slide is current and
 * exactly one shape is selected on it.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonBrowserControlsComboBox : RibbonComboBox
{
    private readonly IBrowserControls browserControls;

    public RibbonBrowserControlsComboBox(IBrowserControls browserControls) : base()
    {
        this.browserControls = browserControls;

        DisplaySize = new Size(145, 22);

        foreach (BrowserControls browserControl in Enum.GetValues(typeof(BrowserControls)))
        {
            Items.Add(new RibbonBrowserControlsComboBoxItem(browserControl));
        }

        // Each row gets 17 pixels plus 4 in total for padding, so three enum values would give 3 *
        // 17 + 4 = 55.
        DropDownSize = new Size(CalculatedDropDownWidth, Items.Count * 17 + 4);

    }

    /// <summary>
    /// Returns a fixed size whatever the context, the same as DisplaySize, so layout never shrinks
    /// or grows the box.
    /// </summary>
    protected override Size MeasureCore(RenderingContext context)
    {
        return new Size(145, 22);
    }

    public void Update()
    {
        SetCheckedItem();
    }

    private void SetCheckedItem()
    {
        // With no slide, or with zero or several shapes selected, this leaves the current checks
        // and selection as they are.
        if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1) return;

        BrowserControls browserWindowSize = browserControls.BrowserControls;

        foreach (RibbonBrowserControlsComboBoxItem item in Items)
        {
            // Only the item equal to the current value is checked and made the selection, and
            // every other item is unchecked.
            if (browserWindowSize == item.BrowserControls)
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

        if (SelectedItem is RibbonBrowserControlsComboBoxItem browserControlSize)
        {
            // Writes the picked value into the shape's setting before the checks are refreshed
            // from it.
            browserControls.BrowserControls = browserControlSize.BrowserControls;
        }

        SetCheckedItem();
    }
}
