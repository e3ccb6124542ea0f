using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using System;

namespace Zaldaren.Design;

/// <summary>
/// A hookup that triggers the UI to update states accordingly.
/// </summary>
internal sealed class FlagChangedNotifier
{
    public FlagChangedNotifier(IFeatureFlagService featureFlagService)
    {
        // Fires for any flag change and refreshes all command states, not only those tied to the
        // changed flag.
        featureFlagService.FlagsChanged += (object _, EventArgs _) =>
        {
            //Notify the UI controls that states have changed.
            Command.NotifyFeatureStateChanged();
        };
    }
}
