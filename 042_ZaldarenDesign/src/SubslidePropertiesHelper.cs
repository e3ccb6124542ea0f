namespace Zaldaren.Design
{
    public static class SubSlidePropertiesHelper
    {

        /// <summary>
        /// Copies the layout's display and timing settings onto the layer, overwriting the layer's
        /// own values.
        /// </summary>
        public static void SetSubSlidePropertiesFromLayout(this ISubSlide subSlide)
        {
            subSlide.HideAllDuringExtendedTime = subSlide.Layout.HideAllDuringExtendedTime;
            subSlide.HideAtTimeEnd = subSlide.Layout.HideAtTimeEnd;
            subSlide.Modal = subSlide.Layout.Modal;
            subSlide.PauseMainTimeline = subSlide.Layout.PauseMainTimeline;
            subSlide.SeekMode = subSlide.Layout.SeekMode;
            subSlide.StopOtherSubSlides = subSlide.Layout.StopOtherSubSlides;
            subSlide.ResetMode = subSlide.Layout.ResetMode;

            // Labels are copied only when the layout presents as a dialog, and only when the
            // value is non-null. Otherwise the layer keeps its current labels.
            if (subSlide.Layout.PresentAs == Enums.SlideLayerPresentAs.Dialog)
            {
                if (subSlide.Layout.LabeledBy != null)
                {
                    subSlide.LabeledBy = subSlide.Layout.LabeledBy;
                }

                if (subSlide.Layout.DescribedBy != null)
                {
                    subSlide.DescribedBy = subSlide.Layout.DescribedBy;
                }
            }

            // PresentAs is assigned last, after the label values have been copied.
            subSlide.PresentAs = subSlide.Layout.PresentAs;
        }
    }
}
