/*
 * Collapsible side panel that finds the side panel hosts inside its child collapsible controls,
 * reports whether any is docked and visible, builds a title from their texts, and owns an optional
 * tabs control that it keeps at the back and tells about collapse changes.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design;

public sealed class RightPanel : CollapsiblePanel, ICollapsibleControlTabs
{
    private ICollapsibleControlTabsControl? tabsControl;

    bool ICollapsibleControlTabs.HasVisiblePanels => Controls.OfType<CollapsibleControl>().Any(cc => cc.Controls.OfType<CollapsibleControl.SidePanelHost>().Any(sidePanelHost => sidePanelHost.IsDockedAndVisible));

    public ICollapsibleControlTabsControl? TabsControl => tabsControl;

    public string CollapsedTitle
    {
        get
        {
            // Only hosts that are direct children of a collapsible control count; with visible
            // hosts titled "Layers" and "Properties" this gives "Layers, Properties".
            var panels = Controls.OfType<CollapsibleControl>().SelectMany(collapsibleControl => collapsibleControl.Controls.OfType<CollapsibleControl.SidePanelHost>().Where(sidePanelHost => sidePanelHost.IsDockedAndVisible));
            return string.Join(", ", panels.Select(sidePanelHost => sidePanelHost.Text));
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            // The field is cleared so that a second dispose call does not dispose the tabs control
            // again.
            tabsControl?.Dispose();
            tabsControl = null;
        }
    }

    public void AddTabControl(ICollapsibleControlTabsControl control)
    {
        tabsControl = control;
        // The control must be in the collection before it can be sent to the back within it.
        Controls.Add((Control)tabsControl);
        ((Zaldaren.Doubles.Windows.Forms.IControl)tabsControl).SendToBack();
    }

    protected override void OnCollapsedChanged()
    {
        base.OnCollapsedChanged();
        // The tabs control is told only after the base handling has run.
        tabsControl?.NotifyCollapsedChanged();
    }

}
