/*
 * A gallery button that holds one BrowserControls value. The combo box compares this value with
 * the shape's setting to check the button, and writes it back when the button is picked. The label
 * is the value's localized description.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonBrowserControlsComboBoxItem : GalleryButton
{
    private BrowserControls browserControls;

    public RibbonBrowserControlsComboBoxItem(BrowserControls browserControls)
    {
        MinimumSize = new(150, 13);

        Padding = new WidgetEdges(2, 1, 2, 1);

        this.browserControls = browserControls;

    }

    public BrowserControls BrowserControls
    {
        get { return browserControls; }
        set { browserControls = value; }
    }

    public override string Text
    {
        get
        {
            // The label is worked out from the stored value on each read, so setting
            // BrowserControls also changes the label.
            return CommonUtils.GetLocalizedDescription(browserControls);
        }
        set { base.Text = value; }
    }
}
