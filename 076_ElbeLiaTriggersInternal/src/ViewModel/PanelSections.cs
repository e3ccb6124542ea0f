/*
 * Collapses or expands every trigger group of one panel section together.
 */
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class PanelSections : IPanelSections
{
    private readonly ITriggerGroupManager triggerGroupManager;

    public PanelSections(ITriggerGroupManager triggerGroupManager)
    {
        this.triggerGroupManager = triggerGroupManager;
    }

    #region Implementation of IPanelSections

    public void Toggle(PanelSection section)
    {
        // If any group is expanded, all become collapsed; otherwise all expand. For example, with
        // [expanded, collapsed], the first toggle collapses both and the next expands both.
        var collapsed = CanCollapse(section);

        foreach (var group in triggerGroupManager.Groups.Where(group => group.Section == section))
        {
            group.Collapsed = collapsed;
        }
    }

    public bool CanCollapse(PanelSection section) => triggerGroupManager.Groups.Any(group => group.Section == section && !group.Collapsed);

    #endregion Implementation of IPanelSections
}
