using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Slides
{
    /// <summary>
    /// Slide layer element written as "sldLayer"; an optional thumbnail child may be nested inside
    /// it.
    /// </summary>
    [ChildElementInfo(typeof(ThumbnailModel))]
    [Schema("sldLayer")]
    public class SlideLayerModel : SlideBaseModel
    {
        /// <summary>
        /// Sets or retrieves if the slide layer sits on top of the playing media in publish.
        /// Associated Expression: none
        /// </summary>
        [Schema("modal")]
        public BooleanValue IsModal { get; set; } = false;

        /// <summary>
        /// Inheritable. Default is null
        /// </summary>
        [Schema("modalInheritable")]
        [NotRequired]
        public BooleanValue IsModalInheritable { get; set; } = null;

        /// <summary>
        /// Sets or retrieves if a slide layer pauses the playing media in publish.
        /// Associated Expression: TimeLine.State
        /// </summary>
        [Schema("pause")]
        public BooleanValue PauseMainTimeline { get; set; } = false;

        /// <summary>
        /// Gets or sets the inheritable value.
        /// </summary>
        /// <value>
        /// The inheritable value
        /// </value>
        [Schema("pauseInheritable")]
        [NotRequired]
        public BooleanValue PauseMainTimelineInheritable { get; set; } = null;

        /// <summary>
        /// Sets or retrieves if the player should stop animating other slide layers after the triggered layer appears.
        /// Associated Expression: none
        /// </summary>
        [Schema("stop")]
        public BooleanValue StopOtherSlideLayers { get; set; } = true;

        /// <summary>
        /// Gets or sets the inheritable value.
        /// </summary>
        /// <value>
        /// The inheritable value
        /// </value>
        [Schema("stopInheritable")]
        [NotRequired]
        public BooleanValue StopOtherSlideLayersInheritable { get; set; } = null;

        /// <summary>
        /// Sets or retrieves if the layer should be hidden when the timeline completes.
        /// </summary>
        [Schema("hideEnd")]
        public BooleanValue HideAtEndOfTimeline { get; set; } = false;

        /// <summary>
        /// Gets or sets the inheritable value.
        /// </summary>
        /// <value>
        /// The inheritable value
        /// </value>
        [Schema("hideEndInheritable")]
        [NotRequired]
        public BooleanValue HideAtEndOfTimelineInheritable { get; set; } = null;

        /// <summary>
        /// Gets or sets the hide all during extended time inheritable value.
        /// </summary>
        /// <value>
        /// The hide all during extended time inheritable value.
        /// </value>
        [Schema("hideAllInheritable")]
        [NotRequired]
        public BooleanValue HideAllDuringExtendedTimeInheritable { get; set; } = null;

        /// <summary>
        /// <para>Gets or sets if this layer paused/playing state of media will be determined by the "IsSlideLayerPlaying" batch variable rather than "LookupActiveTrackState"</para>
        /// <para>Accociated Expression: none</para>
        /// </summary>
        [Schema("top")]
        public BooleanValue IsTopMost { get; set; } = true;

        /// <summary>
        /// <para>Sets or retrieves where the slide layer seeks.</para>
        /// <para>Accociated Expression: SlideLayer.SeekMode</para>
        /// </summary>
        [Schema("seek")]
        public EnumValue<SeekMode> SeekMode { get; set; } = Enums.SeekMode.Automatically;

        /// <summary>
        /// Gets or sets the inheritable value.
        /// </summary>
        /// <value>
        /// The inheritable value
        /// </value>
        [Schema("seekInheritable")]
        public EnumValue<SeekMode> SeekModeInheritable { get; set; } = null;

        /// <summary>
        /// <para>Gets a value how the slide layer presents in the player.</para>
        /// <para>Associated Expression: none</para>
        /// </summary>
        [Schema("presentAs")]
        public EnumValue<SlideLayerPresentAs> PresentAs { get; set; } = SlideLayerPresentAs.Layer;

        /// <summary>
        /// Gets or sets the inheritable value.
        /// </summary>
        /// <value>
        /// The inheritable value
        /// </value>
        [Schema("presentAsInheritable")]
        public EnumValue<SlideLayerPresentAs> PresentAsInheritable { get; set; } = null;

        /// <summary>
        /// Gets or sets the labeled by unique id.
        /// </summary>
        [Schema("labeledBy")]
        public GuidValue LabeledBy { get; set; } = SlideLayerDefaults.LabeledBy;

        /// <summary>
        /// Gets or sets the labeled by unique id inheritable value.
        /// </summary>
        [Schema("labeledByInheritable")]
        [NotRequired]
        public GuidValue LabeledByInheritable { get; set; } = null;

        /// <summary>
        /// Gets or sets the described by unique id.
        /// </summary>
        [Schema("describedBy")]
        public GuidValue DescribedBy { get; set; } = SlideLayerDefaults.DescribedBy;

        /// <summary>
        /// Gets or sets the described by unique id inheritable value.
        /// </summary>
        [Schema("describedByInheritable")]
        [NotRequired]
        public GuidValue DescribedByInheritable { get; set; } = null;

        /// <summary>
        /// Gets or sets the thumbnail.
        /// </summary>
        [NotRequired]
        public ThumbnailModel Thumbnail { get => GetElement<ThumbnailModel>(); set => SetElement(value); }

        /// <summary>
        /// Adds manifest feature names to the writer participant
        /// </summary>
        /// <param name="modelWriterParticipant">The model writer participant.</param>
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            // The base features are added first, so this override only appends to them.
            base.AddManifestFeatureNames(modelWriterParticipant);

            // Either the layer's own value or its inheritable value being Dialog requires the
            // dialog feature in the manifest.
            if (PresentAs == SlideLayerPresentAs.Dialog || PresentAsInheritable == SlideLayerPresentAs.Dialog)
                modelWriterParticipant.AddManifestFeature("LayerPresentAsDialog");

            // An inheritable value that is set and differs from its plain counterpart marks the
            // layer as overriding inherited properties. Null inheritable values never trigger
            // this. The last check compares against the timing properties rather than a property
            // of this class.
            if ((IsModalInheritable.HasValue && !IsModalInheritable.Equals(IsModal)) ||
                (PauseMainTimelineInheritable.HasValue && !PauseMainTimelineInheritable.Equals(PauseMainTimeline)) ||
                (StopOtherSlideLayersInheritable.HasValue && !StopOtherSlideLayersInheritable.Equals(StopOtherSlideLayers)) ||
                (HideAtEndOfTimelineInheritable.HasValue && !HideAtEndOfTimelineInheritable.Equals(HideAtEndOfTimeline)) ||
                (SeekModeInheritable.HasValue && !SeekModeInheritable.Equals(SeekMode)) ||
                (PresentAsInheritable.HasValue && !PresentAsInheritable.Equals(PresentAs)) ||
                (LabeledByInheritable.HasValue && !LabeledByInheritable.Equals(LabeledBy)) ||
                (DescribedByInheritable.HasValue && !DescribedByInheritable.Equals(DescribedBy)) ||
                (HideAllDuringExtendedTimeInheritable.HasValue && !HideAllDuringExtendedTimeInheritable.Equals(TimingProperties.HideAllDuringExtendedTime)))
            {
                // This is added at most once per call, even when several inheritable values
                // differ.
                modelWriterParticipant.AddManifestFeature("FeedbackMasterProperties");
            }
        }

        /// <summary>
        /// Cloning goes through the generic helper so the copy keeps the SlideLayerModel type.
        /// </summary>
        protected override ModelElement CloneModel(bool deep) => CloneModel<SlideLayerModel>(deep);
    }
}
