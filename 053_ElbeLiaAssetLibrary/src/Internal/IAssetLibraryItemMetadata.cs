using System;
using System.ComponentModel;
using System.Windows.Media;
using Zaldaren.Design;

namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// What the library shows of an item's asset in its columns and property panes.
    /// </summary>
    internal interface IAssetLibraryItemMetadata : INotifyPropertyChanged, IDisposable
    {
        IAsset Asset { get; }

        ImageSource ThumbnailImageSource { get; }

        object DimensionsSortMember { get; }

        long NumberOfBytes { get; }

        object NumberOfBytesSortMember { get; }

        DateTime LastModifiedDateTime { get; }

        object LastModifiedDateTimeSortMember { get; }

        object UseCountSortMember { get; }

        /// <summary>
        /// Items with the same group id are shown as one group (a character's poses).
        /// </summary>
        string GroupId { get; }

        bool CanEdit { get; }

        string TransactionName { get; }

        /// <summary>
        /// Saves the asset to a file and returns its path.
        /// </summary>
        string Export();
    }
}
