/*
 * Flags enum of image sources in which each value is a distinct bit, so sources can be combined,
 * e.g. FirstSlide | ImageFile = 9.
 */
using System;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout
{
    [Flags]
    internal enum UseImagePopupSource
    {
        FirstSlide = 1,
        MediaLibrary = 2,
        ContentLibrary = 4,
        ImageFile = 8,
        AiImage = 16
    }
}
