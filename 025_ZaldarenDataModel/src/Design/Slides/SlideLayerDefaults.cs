/*
 * Default values for slide layer settings. The two GUIDs are static readonly rather than const
 * because a C# const cannot hold a Guid. SlideLayerModel takes its initial LabeledBy and
 * DescribedBy values from these two fields.
 */
using System;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.DataModel.Design.Slides
{
    public static class SlideLayerDefaults
    {
        public const bool HideAtTimeEnd = false;
        public const bool Modal = false;
        public const bool PauseMainTimeline = false;
        public const SeekMode SeekMode = Enums.SeekMode.Automatically;
        public const bool StopOtherSubSlides = true;
        public const SlideLayerPresentAs PresentAs = Enums.SlideLayerPresentAs.Layer;
        public const ResetMode ResetMode = Enums.ResetMode.Automatically;
        public const bool HideAllDuringExtendedTime = false;
        public readonly static Guid LabeledBy = Guid.Empty;
        public readonly static Guid DescribedBy = Guid.Empty;
    }
}
