using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Controls;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design.Localization;

/// <summary>
/// Anchors a callout at the tab of the first open slide of the main tab control: the callout is
/// placed below that tab (or at its top for the Top* positions), and shown only while that tab
/// is on screen. Layout and visibility changes of the tab control move the callout.
/// </summary>
public sealed class FirstSlideTabCalloutLocationComponent : ICalloutBaseLocationComponent
{
    private readonly CustomTabControl tabControl;
    private EventHandler updateCallout;

    public FirstSlideTabCalloutLocationComponent(CustomTabControl tabControl)
    {
        this.tabControl = tabControl;
    }

    public event EventHandler UpdateCallout
    {
        add
        {
            if (updateCallout == null)
            {
                tabControl.Layout += OnTabControlChanged;
                tabControl.VisibleChanged += OnTabControlChanged;
                tabControl.SelectedPageChanged += OnTabControlChanged;
            }

            updateCallout += value;
        }
        remove
        {
            updateCallout -= value;
            if (updateCallout == null)
            {
                tabControl.Layout -= OnTabControlChanged;
                tabControl.VisibleChanged -= OnTabControlChanged;
                tabControl.SelectedPageChanged -= OnTabControlChanged;
            }
        }
    }

    private CustomTabPage FirstSlideTab =>
        tabControl.TabPages.GetTabPages().OfType<CustomTabPage>().FirstOrDefault(page => page.Slide != null);

    public bool Visible()
    {
        return !tabControl.IsDisposed && tabControl.IsHandleCreated && tabControl.Visible && tabControl.ShowTabs
               && FirstSlideTab is { TabBounds.IsEmpty: false };
    }

    public Point GetLocationFromCalloutPosition(CalloutPositions calloutPosition)
    {
        var bounds = FirstSlideTab?.TabBounds ?? Rectangle.Empty;
        var point = calloutPosition switch
        {
            CalloutPositions.TopLeft or CalloutPositions.LeftTop or CalloutPositions.Left => new Point(bounds.Left, bounds.Top),
            CalloutPositions.TopRight or CalloutPositions.Top or CalloutPositions.AboveWidth => new Point(bounds.Right, bounds.Top),
            CalloutPositions.Right => new Point(bounds.Right, bounds.Top + bounds.Height / 2),
            CalloutPositions.Bottom => new Point(bounds.Left + bounds.Width / 2, bounds.Bottom),
            _ => new Point(bounds.Right, bounds.Bottom)
        };

        return tabControl.PointToScreen(point);
    }

    private void OnTabControlChanged(object sender, EventArgs e)
    {
        updateCallout?.Invoke(tabControl, EventArgs.Empty);
    }
}
