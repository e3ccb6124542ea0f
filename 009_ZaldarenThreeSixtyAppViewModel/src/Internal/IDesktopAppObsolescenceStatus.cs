/*
 * Describes the desktop app's obsolescence with three status flags and an optional obsolete date.
 */
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IDesktopAppObsolescenceStatus
{
    bool IsDeprecated { get; }

    bool IsObsoleteSoon { get; }

    bool IsObsolete { get; }

    DateTimeOffset? ObsoleteDate { get; }
}
