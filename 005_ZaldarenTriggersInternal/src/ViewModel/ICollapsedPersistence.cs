/*
 * Saves and reads a group's collapsed flag per grouping. Save also receives all groups.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ICollapsedPersistence
    {
        void Save(bool collapsed, IObjectGroup group, IEnumerable<IObjectGroup> groups, Grouping grouping);
        bool Get(IObjectGroup group, Grouping grouping);
    }
}
