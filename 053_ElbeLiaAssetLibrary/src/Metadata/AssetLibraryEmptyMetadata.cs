/*
 * Null-object metadata: every member returns null, an empty string, zero or DateTime.MinValue, and
 * Export throws NotSupportedException.
 */
using Zaldaren.Design;
using ElbeLia.AssetLibrary.Internal;
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace ElbeLia.AssetLibrary.Metadata;

internal class AssetLibraryEmptyMetadata : IAssetLibraryItemMetadata
{
    /// <summary>
    /// Handlers are neither stored nor raised, so bindings to this object never receive change
    /// notifications.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add { }
        remove { }
    }

    public IAsset Asset => null;

    public ImageSource ThumbnailImageSource => null;

    public object DimensionsSortMember => string.Empty;

    public long NumberOfBytes => 0;

    public object NumberOfBytesSortMember => string.Empty;

    public DateTime LastModifiedDateTime => DateTime.MinValue;

    public object LastModifiedDateTimeSortMember => string.Empty;

    public object UseCountSortMember => string.Empty;

    public string GroupId => string.Empty;


    public bool CanEdit => false;

    public string TransactionName => string.Empty;

    public void Dispose()
    {
    }

    public string Export()
    {
        throw new NotSupportedException();
    }
}
