/*
 * Orders asset library items for a sorted list by the column key held in PropertyName, in the
 * given direction. Name uses a natural string comparison. Dimensions, duration, caption count,
 * byte size and last-edited time are compared as values, negated for descending, and ties fall
 * back to name order. Items that are still equal and both carry character metadata are then
 * ordered by pose. Null sorts before any item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ElbeLia.AssetLibrary.Metadata;

namespace ElbeLia.AssetLibrary.Internal
{
    internal sealed class DefaultComparer : IComparer
    {
        #region Private Properties

        private ListSortDirection SortDirection { get; }

        private string PropertyName { get; }

        #endregion

        #region Constructors

        public DefaultComparer(ListSortDirection sortDirection, string propertyName)
        {
            SortDirection = sortDirection;
            PropertyName = propertyName;
        }

        #endregion

        #region Implementation of IComparer

        public int Compare(object x, object y)
        {
            if (x is AssetLibraryItem xItem)
            {
                if (!(y is AssetLibraryItem yItem))
                {
                    // y is null or not an item, so x is placed after it.
                    return 1;
                }
                int result = 0;
                if (PropertyName == "Name")
                {
                    // The descending flag goes into the natural comparer itself, which is why the
                    // negation step below is skipped for Name.
                    result = new NaturalStringComparer(SortDirection == ListSortDirection.Descending)
                        .Compare(xItem.Name, yItem.Name);
                }
                else if (PropertyName == "DimensionsSortMember")
                {
                    // The branch depends only on x's type. Unknown and Character items keep result
                    // 0 and so end up in name order. Images compare width and then height: 800x600
                    // against 800x400 ties on width, then 600 > 400 gives 1. Any value not listed
                    // throws.
                    switch (xItem.ItemType)
                    {
                        case AssetLibraryItemType.Unknown:
                            break;
                        case AssetLibraryItemType.Character:
                            break;
                        case AssetLibraryItemType.Image:
                            result = xItem.Dimensions.Width.CompareTo(yItem.Dimensions.Width);
                            if (result == 0)
                            {
                                result = xItem.Dimensions.Height.CompareTo(yItem.Dimensions.Height);
                            }
                            break;
                        case AssetLibraryItemType.Video:
                        case AssetLibraryItemType.Audio:
                            result = xItem.Duration.CompareTo(yItem.Duration);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else if (PropertyName == "CaptionsSortMember")
                {
                    // Caption counts are reduced to -1, 0 or 1 by explicit comparison.
                    result = xItem.MixedClosedCaptionsCount > yItem.MixedClosedCaptionsCount ? 1 : xItem.MixedClosedCaptionsCount < yItem.MixedClosedCaptionsCount ? -1 : 0;
                }
                else if (PropertyName == "NumberOfBytesSortMember")
                {
                    result = xItem.NumberOfBytes.CompareTo(yItem.NumberOfBytes);
                }
                else if (PropertyName == "LastModifiedDateTimeSortMember")
                {
                    // The column key says last modified, but the value compared is
                    // LastEditedDateTime.
                    result = xItem.LastEditedDateTime > yItem.LastEditedDateTime ? 1 : xItem.LastEditedDateTime < yItem.LastEditedDateTime ? -1 : 0;
                }

                // Non-name keys are negated here for descending order, before the name tie-break.
                // For example, byte sizes 10 and 20 give -1, which becomes 1 when descending;
                // equal sizes fall through to the name comparison. An unrecognised key leaves 0,
                // so those items sort by name alone.
                if (PropertyName != "Name")
                {
                    if (SortDirection == ListSortDirection.Descending)
                    {
                        result *= -1;
                    }
                    if (result == 0)
                    {
                        result = new NaturalStringComparer(SortDirection == ListSortDirection.Descending)
                            .Compare(xItem.Name, yItem.Name);
                    }
                }

                // Pose is compared case-insensitively in the current culture and always ascending,
                // whatever the sort direction.
                if (result == 0)
                {
                    if (xItem.Metadata is AssetLibraryCharacterMetadata xCharacter)
                    {
                        if (yItem.Metadata is AssetLibraryCharacterMetadata yCharacter)
                        {
                            result = string.Compare(xCharacter.Pose, yCharacter.Pose, StringComparison.CurrentCultureIgnoreCase);
                        }
                    }
                }

                return result;
            }
            // null equals null and sorts before anything else; any other non-item x is placed
            // after y.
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
