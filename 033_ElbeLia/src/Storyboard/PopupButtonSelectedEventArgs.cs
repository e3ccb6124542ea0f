/*
 * Carries the gallery tile that was chosen when a popup reports a selection.
 */
using System;

namespace ElbeLia.Storyboard;

public sealed class PopupButtonSelectedEventArgs : EventArgs
{
    public SlideListGalleryBaseButton Button { get; set; }

    public PopupButtonSelectedEventArgs(SlideListGalleryBaseButton button)
    {
        Button = button;
    }
}
