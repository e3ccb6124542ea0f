/*
 * Stores the trigger list's grouping choice as a workspace file setting, written as the grouping's
 * description attribute text. It is read back through a lookup from that text to the enum value.
 * Collapsed state of object groups is passed straight to the collapsed persistence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerViewSettings : ITriggerViewSettings
    {
        private readonly ILookup<string, Grouping> groupingLookup;
        private readonly IWorkspace workspace;
        private readonly ICollapsedPersistence collapsedPersistence;

        public Grouping DefaultGrouping
        {
            get
            {
                // An absent setting falls back to the description of SourceObjectEvent. ILookup
                // returns an empty sequence for a missing key, so unknown stored text is caught by
                // the check below instead of throwing.
                var grouping = this.groupingLookup[
                    this.workspace.GetFileSetting(
                        Keys.GroupingWorkspaceSetting, CommonUtils.GetDescriptionAttribute(Grouping.SourceObjectEvent))].
                    ToArray();

                if (!grouping.Any())
                {
                    // Invalid grouping set in settings file.
                    return Grouping.SourceObjectEvent;
                }

                // If several enum values share a description, the first in Enum.GetValues order
                // wins.
                return grouping.First();
            }
            set
            {
                // Compares against the resolved value, fallback included, so choosing the default
                // while nothing is stored writes nothing.
                if (this.DefaultGrouping == value)
                {
                    return;
                }

                this.workspace.SetFileSetting(
                    Keys.GroupingWorkspaceSetting, CommonUtils.GetDescriptionAttribute(value));
            }
        }

        public TriggerViewSettings(IWorkspace workspace, ICollapsedPersistence collapsedPersistence)
        {
            this.workspace = workspace;
            this.collapsedPersistence = collapsedPersistence;

            var groupings = Enum.GetValues(typeof(Grouping)).OfType<Grouping>();
            this.groupingLookup = groupings.ToLookup(grouping => CommonUtils.GetDescriptionAttribute(grouping));
        }

        public void SaveCollapsed(bool collapsed, IObjectGroup group, IEnumerable<IObjectGroup> groups, Grouping grouping)
        {
            this.collapsedPersistence.Save(collapsed, group, groups, grouping);
        }

        public bool GetCollapsed(IObjectGroup group, Grouping grouping)
        {
            return this.collapsedPersistence.Get(group, grouping);
        }

        private static class Keys
        {
            public const string GroupingWorkspaceSetting = "triggerslistgrouping";
        }
    }
}
