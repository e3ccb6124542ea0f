/*
 * Gallery item content for one video asset; Id is the asset's Guid, so gallery items are
 * identified by asset.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups;

internal sealed class ScreenRecorder2RecordingData : IRibbonGalleryButtonContent
{
    public ScreenRecorder2RecordingData(IVideoAsset asset)
    {
        Asset = asset;
    }

    public Guid Id => Asset.Guid;

    public IVideoAsset Asset { get; }
}
