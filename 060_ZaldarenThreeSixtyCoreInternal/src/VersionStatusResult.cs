/*
 * Carries a single nullable DateTimeOffset, ObsoleteDate, which stays null unless set.
 */
using System;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class VersionStatusResult {
    public DateTimeOffset? ObsoleteDate { get; set; }
}
