/*
 * Stores the default grouping and, for each grouping, whether an object group is collapsed. Saving
 * receives the full group list as well as the changed group.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerViewSettings
    {
        Grouping DefaultGrouping { get; set; }

        void SaveCollapsed(bool collapsed, IObjectGroup group, IEnumerable<IObjectGroup> groups, Grouping grouping);

        bool GetCollapsed(IObjectGroup group, Grouping grouping);
    }
}
