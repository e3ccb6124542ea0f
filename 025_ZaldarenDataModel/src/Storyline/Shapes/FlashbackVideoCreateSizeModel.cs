/*
 * Models flashback video shapes. FlashbackVideoShapeModel adds a video properties element to
 * VideoShapeModel, and FlashbackVideoLinkedAudioShapeModel reuses it under the flashVidSnd name.
 * The properties element gathers four SizeModel subclasses that differ only by element name
 * (createSz, expSz, expSldSz, maskSz). It also carries attributes for the recording id, current
 * and original frame ranges, the last action frame range, the last zoom-pan and context hashes,
 * mouse display and two more guids. The separate size classes give each size property a distinct
 * type argument for GetElement and SetElement.
 */
using System;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes
{
    /// <summary>
    /// Has the same layout as the other SizeModel subclasses here and is set apart only by its
    /// createSz name and its type. StorylineRecordingSlidePropertiesCreateSizeModel uses the same
    /// element name under recProps, but the two are distinct types and can't be swapped in code.
    /// </summary>
    [Schema("createSz")]
    public sealed class FlashbackVideoCreateSizeModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoCreateSizeModel>(deep);
        }

    }

    [Schema("expSz")]
    public sealed class FlashbackVideoExportSizeModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoExportSizeModel>(deep);
        }
    }


    [Schema("expSldSz")]
    public sealed class FlashbackVideoExportSlideSizeModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoExportSlideSizeModel>(deep);
        }
    }

    /// <summary>
    /// Derives from FlashbackVideoShapeModel, so it inherits the video Properties element and
    /// everything in VideoShapeModel. It changes only the element name and the clone type.
    /// </summary>
    [Schema("flashVidSnd")]
    public sealed class FlashbackVideoLinkedAudioShapeModel : FlashbackVideoShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoLinkedAudioShapeModel>(deep);
        }
    }

    [Schema("maskSz")]
    public sealed class FlashbackVideoMaskSizeModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoMaskSizeModel>(deep);
        }
    }

    /// <summary>
    /// Defaults: both hashes are empty, recId and expG are Guid.Empty, start, end, origStart and
    /// origEnd are 0, lastStart and lastEnd are -1, and showMouse and hadZoomPan are false. copyG
    /// is the only attribute initialized with Guid.NewGuid(), so each constructed instance starts
    /// with its own new guid rather than a shared constant.
    /// </summary>
    [ChildElementInfo(typeof(FlashbackVideoExportSlideSizeModel))]
    [ChildElementInfo(typeof(FlashbackVideoExportSizeModel))]
    [ChildElementInfo(typeof(FlashbackVideoCreateSizeModel))]
    [ChildElementInfo(typeof(FlashbackVideoMaskSizeModel))]
    [Schema("video")]
    public sealed class FlashbackVideoPropertiesModel : ModelCompositeElement
    {
        /// <summary>
        /// Element: expSldSz
        /// </summary>
        public  FlashbackVideoExportSlideSizeModel LastExportSlideSize
        {
            get => GetElement<FlashbackVideoExportSlideSizeModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Element: expSz
        /// </summary>
        public  FlashbackVideoExportSizeModel LastExportSize
        {
            get => GetElement<FlashbackVideoExportSizeModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Element: createSz
        /// </summary>
        public  FlashbackVideoCreateSizeModel CreateSize
        {
            get => GetElement<FlashbackVideoCreateSizeModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Element: maskSz
        /// </summary>
        public  FlashbackVideoMaskSizeModel MaskSize
        {
            get => GetElement<FlashbackVideoMaskSizeModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoPropertiesModel>(deep);
        }

        /// <summary>
        /// Attribute: showMouse
        /// </summary>
        [Schema("showMouse")]
        public BooleanValue ShowMouse { get; set; } = false;

        /// <summary>
        /// Attribute: recId
        /// </summary>
        [Schema("recId")]
        public GuidValue RecordingId { get; set; } = Guid.Empty;

        /// <summary>
        /// Attribute: zoomPanHash
        /// </summary>
        [Schema("zoomPanHash")]
        public StringValue LastZoomPanHash { get; set; } = "";

        /// <summary>
        /// Attribute: hadZoomPan
        /// </summary>
        [Schema("hadZoomPan")]
        public BooleanValue LastHadZoomPan { get; set; } = false;

        /// <summary>
        /// Attribute: ctxHash
        /// </summary>
        [Schema("ctxHash")]
        public StringValue LastContextHash { get; set; } = "";

        /// <summary>
        /// Attribute: lastStart
        /// </summary>
        [Schema("lastStart")]
        public Int32Value LastActionStartFrame { get; set; } = -1;

        /// <summary>
        /// Attribute: lastEnd
        /// </summary>
        [Schema("lastEnd")]
        public Int32Value LastActionEndFrame { get; set; } = -1;

        /// <summary>
        /// Attribute: start
        /// </summary>
        [Schema("start")]
        public Int32Value StartFrame { get; set; } = 0;

        /// <summary>
        /// Attribute: end
        /// </summary>
        [Schema("end")]
        public Int32Value EndFrame { get; set; } = 0;

        /// <summary>
        /// Attribute: origStart
        /// </summary>
        [Schema("origStart")]
        public Int32Value OriginalStartFrame { get; set; } = 0;

        /// <summary>
        /// Attribute: origEnd
        /// </summary>
        [Schema("origEnd")]
        public Int32Value OriginalEndFrame { get; set; } = 0;

        /// <summary>
        /// Attribute: expG
        /// </summary>
        [Schema("expG")]
        public GuidValue ExportApproachGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Attribute: copyG
        /// </summary>
        [Schema("copyG")]
        public GuidValue CopyPasteCorrelationGuid { get; set; } = Guid.NewGuid();
    }

    /// <summary>
    /// Not sealed, because ActionSubFrameShapeModel and FlashbackVideoLinkedAudioShapeModel derive
    /// from it and each overrides CloneModel with its own type.
    /// </summary>
    [ChildElementInfo(typeof(FlashbackVideoPropertiesModel))]
    [Schema("flashVid")]
    public class FlashbackVideoShapeModel : Design.Shapes.Controls.VideoShapeModel
    {
        /// <summary>
        /// Element: video
        /// </summary>
        public Zaldaren.DataModel.Storyline.Shapes.FlashbackVideoPropertiesModel Properties
        {
            // The fully qualified name resolves to the same FlashbackVideoPropertiesModel declared
            // above in this namespace.
            get => this.GetElement<Zaldaren.DataModel.Storyline.Shapes.FlashbackVideoPropertiesModel>();
            set => this.SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoShapeModel>(deep);
        }
    }
}
