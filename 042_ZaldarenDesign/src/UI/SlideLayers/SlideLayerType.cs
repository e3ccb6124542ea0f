namespace Zaldaren.Design.UI.SlideLayers
{
    public enum SlideLayerType
    {
        //NOTE: this is a dummy type used when we need to return one
        Dummy,
        /// <summary>
        /// The real layer kinds begin here.
        /// </summary>
        SubSlide,
        SlideBaseLayer,
        SlideMaster,
        SlideMasterLayout,
        FeedbackMaster,
        FeedbackLayout
    }
}
