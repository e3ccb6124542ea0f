using System;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.PlayerProperties;

/// <summary>
/// The kinds of change made in the player properties dialog, gathered from its tabs (the menu
/// tab's tree adds its edits) for the dialog's analytics.
/// </summary>
internal sealed class PlayerPropertiesDialogChangedAnalytics
{
    private readonly HashSet<string> changes = new HashSet<string>(StringComparer.Ordinal);

    public IReadOnlyCollection<string> Changes => changes;

    public void Add(string change)
    {
        changes.Add(change);
    }
}
