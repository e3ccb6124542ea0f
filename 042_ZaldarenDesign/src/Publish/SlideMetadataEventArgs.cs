using System;
using Zaldaren.Model;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Carries the slide chosen in the slide picker (SlideMetadataRibbonPopup) as the course thumbnail.
/// </summary>
public sealed class SlideMetadataEventArgs : EventArgs
{
    public SlideMetadataEventArgs(ISlideMetadata slideMetadata)
    {
        SlideMetadata = slideMetadata;
    }

    public ISlideMetadata SlideMetadata { get; }
}
