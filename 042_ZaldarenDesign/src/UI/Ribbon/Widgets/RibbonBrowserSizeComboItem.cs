/*
 * A gallery button that holds one BrowserWindowSize value, which the size combo box matches
 * against the shape's setting. The label is the localized description of that value, and the
 * button has a 150 by 13 minimum size.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class RibbonBrowserSizeComboItem : GalleryButton
{
    private BrowserWindowSize windowSize;

    public RibbonBrowserSizeComboItem(BrowserWindowSize windowSize) 
    { 
        MinimumSize = new(150, 13);

        Padding = new WidgetEdges(2, 1, 2, 1);

        this.windowSize = windowSize;
    }

    public BrowserWindowSize WindowSize
    {
        get { return windowSize; }
        set { windowSize = value; }
    }

    public override string Text
    {
         get 
        {
            // The label is computed from windowSize on each read, so changing WindowSize changes
            // the label too.
            return CommonUtils.GetLocalizedDescription(windowSize);
        } 
        set { base.Text = value; }
    }
}
