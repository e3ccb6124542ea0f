/*
 * Toggles the Hidden flag of every child time object that can be shown and that passes the
 * supplied predicate, recording the changes as one undo step. If any included child is visible,
 * all included children are hidden; otherwise all are shown.
 */
using System;
using System.Linq;
using Zaldaren.Resources.Properties;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.View;

using Resources = Zaldaren.Resources.Properties.Resources;
/// <summary>
/// Shows or hides all included 'Time' objects in one undo step.
/// </summary>
internal sealed class ShowHideAll {

    private readonly ITimeManager timeManager;
    private readonly Func<ITime, bool> inclusionPredicate;

    /// <summary>
    /// Ctor.
    /// </summary>
    public ShowHideAll(ITimeManager timeManager, Func<ITime, bool> inclusionPredicate) {
        this.timeManager = timeManager;
        this.inclusionPredicate = inclusionPredicate;
    }

    /// <summary>
    /// Toggles all 'Time' objects.
    /// </summary>
    public void Toggle() {
        // The local function Include, declared below, is visible here because C# local functions
        // have method scope.
        ITime[] times = [.. timeManager.GetChildrenAsITime(false).Where(Include)];

        // When no children qualify, the method returns without opening an undo group.
        if (times.Any() == false) {
            return;
        }

        // This is true as soon as one included child is visible. For example, one visible and two
        // hidden children make it true, and all three are then hidden.
        bool isAllVisible = times.Any(child => child.Hidden == false);

        bool Include(ITime child) => child.CanShow && inclusionPredicate(child);

        // When there is no undo manager the using resource is null, which C# allows; the changes
        // are then applied without grouping.
        using (timeManager.UndoManager?.BeginUndoGrouping(Resources.HiddenChange)) {
            if (isAllVisible) {
                foreach (var child in times) {
                    child.Hidden = true;
                }
            }
            else {
                // refresh the time array
                foreach (var child in timeManager.GetChildrenAsITime(true).Where(Include)) {
                    child.Hidden = false;
                }
            }
        }

    }


}
