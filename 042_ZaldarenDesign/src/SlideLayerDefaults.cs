using System;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    public static class SlideLayerDefaults
    {
        public const bool HideAtTimeEnd = false;
        public const bool Modal = false;
        public const bool PauseMainTimeline = false;
        public const SeekMode SeekMode = Zaldaren.Enums.SeekMode.Automatically;
        public const bool StopOtherSubSlides = true;
        public const SlideLayerPresentAs PresentAs = SlideLayerPresentAs.Layer;
        public const ResetMode ResetMode = ResetMode.None;
        public const bool HideAllDuringExtendedTime = false;

        public static readonly Guid LabeledBy = Guid.Empty;


        public static readonly Guid DescribedBy = Guid.Empty;
    }

}
