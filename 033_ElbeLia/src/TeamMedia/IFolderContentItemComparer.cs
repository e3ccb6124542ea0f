using System;
using System.Collections;
using System.Collections.Generic;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// Sorts a folder's contents by the chosen <see cref="CompareModes"/>: folders before media,
    /// then by name, date or usage; equal items fall back to name order. Changing the mode raises
    /// PropertyChanged so the views sort again.
    /// </summary>
    public sealed class IFolderContentItemComparer : NotifyPropertyChangedSource, IComparer<IFolderContentItem>, IComparer
    {
        private CompareModes compareMode;

        public CompareModes CompareMode
        {
            get => compareMode;
            set
            {
                if (compareMode != value)
                {
                    compareMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Compare(IFolderContentItem x, IFolderContentItem y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            bool xIsFolder = x is FolderViewModel;
            if (xIsFolder != y is FolderViewModel)
            {
                return xIsFolder ? -1 : 1;
            }

            int byName = string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
            int result = CompareMode switch
            {
                CompareModes.AtoZ => byName,
                CompareModes.ZtoA => -byName,
                CompareModes.Newest => y.CreatedAt.CompareTo(x.CreatedAt),
                CompareModes.Oldest => x.CreatedAt.CompareTo(y.CreatedAt),
                CompareModes.Popularity => y.UsageCount.CompareTo(x.UsageCount),
                _ => throw new ArgumentOutOfRangeException(),
            };

            return result != 0 ? result : byName;
        }

        int IComparer.Compare(object x, object y) => Compare(x as IFolderContentItem, y as IFolderContentItem);
    }
}
