/*
 * Orders items in a grouped list so that their groups come out in order. Each item is mapped to
 * its group through the supplied function, and items without a group sort first. Only pairs where
 * both items carry character metadata get a non-zero order. That order comes from configuration
 * name, style, group size, group use count or earliest import time, with configuration name and
 * pose as tie-breakers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using ElbeLia.AssetLibrary.Metadata;

namespace ElbeLia.AssetLibrary.Internal
{
    internal class GroupComparer : IComparer
    {
        #region Private Properties

        private ListSortDirection SortDirection { get; }

        private string PropertyName { get; }

        private Func<AssetLibraryItem,AssetLibraryItemGroup> GroupFunc { get; }

        #endregion

        #region Constructors

        public GroupComparer(ListSortDirection sortDirection, string propertyName, Func<AssetLibraryItem, AssetLibraryItemGroup> groupFunc)
        {
            SortDirection = sortDirection;
            PropertyName = propertyName;
            GroupFunc = groupFunc;
        }

        #endregion

        #region Implementation of IComparer

        public int Compare(object x, object y)
        {
            if (x is AssetLibraryItem xItem)
            {
                if (!(y is AssetLibraryItem yItem))
                {
                    return 1;
                }

                // The group function runs for both items on every comparison, so its cost is paid
                // again each time the sort compares a pair.
                AssetLibraryItemGroup xAssetLibraryItemGroup = GroupFunc(xItem);
                AssetLibraryItemGroup yAssetLibraryItemGroup = GroupFunc(yItem);
                
                // An ungrouped item sorts before a grouped one; two ungrouped items are equal.
                if (xAssetLibraryItemGroup == null)
                {
                    if (yAssetLibraryItemGroup != null)
                    {
                        return -1;
                    }
                    return 0;
                }

                if (yAssetLibraryItemGroup == null)
                {
                    return 1;
                }

                int result = 0;

                if (xItem.Metadata is AssetLibraryCharacterMetadata xCharacter)
                {
                    if (yItem.Metadata is AssetLibraryCharacterMetadata yCharacter)
                    {
                        // Each key maps to a group-level value rather than an item value. Name
                        // compares configuration names, DimensionsSortMember compares style, and
                        // NumberOfBytesSortMember compares item counts, so a group of 3 items
                        // sorts before a group of 5 when ascending.
                        if (PropertyName == "Name")
                        {
                            result = string.Compare(xCharacter.Configuration.Name, yCharacter.Configuration.Name, StringComparison.CurrentCultureIgnoreCase);
                        }
                        else if (PropertyName == "DimensionsSortMember")
                        {
                            result = string.Compare(xCharacter.Style, yCharacter.Style, StringComparison.CurrentCultureIgnoreCase);
                        }
                        else if (PropertyName == "NumberOfBytesSortMember")
                        {
                            result = xAssetLibraryItemGroup.Items.Count.CompareTo(yAssetLibraryItemGroup.Items.Count);
                        }
                        else if (PropertyName == "UseCountSortMember")
                        {
                            result = xAssetLibraryItemGroup.UseCount.CompareTo(yAssetLibraryItemGroup.UseCount);
                        }
                        else if (PropertyName == "LastModifiedDateTimeSortMember")
                        {
                            // The earliest ImportedDateTime in each group is used. If a group has
                            // an empty Items collection, Min throws InvalidOperationException.
                            DateTime xLastModifiedDateTime = xAssetLibraryItemGroup.Items.Min(item => item.ImportedDateTime);
                            DateTime yLastModifiedDateTime = yAssetLibraryItemGroup.Items.Min(item => item.ImportedDateTime);

                            result = xLastModifiedDateTime.CompareTo(yLastModifiedDateTime);
                        }

                        // Negation happens before the tie-breaks, so configuration name and pose
                        // always compare ascending. An unrecognised key leaves 0 and falls
                        // straight through to them.
                        if (SortDirection == ListSortDirection.Descending)
                        {
                            result *= -1;
                        }
                        if (result == 0)
                        {
                            result = string.Compare(xCharacter.Configuration.Name, yCharacter.Configuration.Name, StringComparison.CurrentCultureIgnoreCase);
                        }

                        if (result == 0)
                        {
                            result = string.Compare(xCharacter.Pose, yCharacter.Pose, StringComparison.CurrentCultureIgnoreCase);
                        }
                    }
                }

                // Pairs where either item lacks character metadata return 0 and keep no defined
                // order between them.
                return result;
            }
            // null equals null and sorts first; any other non-item x is placed after y.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            return 1;
        }

        #endregion
    }
}
