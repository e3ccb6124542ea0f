/*
 * Slide model: a shape container with slide-level attributes and children for notes, resize
 * settings, navigation data, layers and a thumbnail, which writes itself into its own package part
 * named by PartId. The part id is created lazily from the slide Guid unless it is assigned, as
 * SlidesModel.LoadParts does with the stored slide id. WritePart emits the XML only when no part
 * with that id exists yet. The nested Messages class sends load and save notifications through a
 * dispatcher resolved from the Autofac container.
 */
using System.Collections.Concurrent;
using Zaldaren.DataModel.Design.Publish.Player;
using Autofac;

using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;
using System.Collections.Generic;

namespace Zaldaren.DataModel.Design.Slides
{
    [ChildElementInfo(typeof(SlideNoteModel))]
    [ChildElementInfo(typeof(ResizeCalculatorModel))]
    [ChildElementInfo(typeof(SlideNavigationDataModel))]
    [ChildElementInfo(typeof(SlideLayersModel))]
    [ChildElementInfo(typeof(SlideThumbnailModel))]

    [Schema("sld")]
    public class SlideModel : ShapeContainerModel
    {
        [Schema("assetG")]
        public GuidValue AssetGuid { get; set; } = System.Guid.Empty;

        [Schema("backVis")]
        public EnumValue<BackgroundTimeManagerVisibilityState> BackgroundTimeManagerVisibility { get; set; } = BackgroundTimeManagerVisibilityState.Transparent;

        [Schema("layoutType")]
        public StringValue LayoutType { get; set; } = Defaults.LayoutType;

        [Schema("hideToc")]
        public BooleanValue HiddenInToc { get; set; } = false;

        [Schema("fmGuid")]
        [NotRequired]
        public GuidValue DefaultFeedbackMasterGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Every new slide starts with its time manager visible and that visibility locked.
        /// </summary>
        public SlideModel()
        {
            TimingProperties.TimeManagerVisible = true;
            TimeManagerVisibilityLocked = true;
        }

        /// <summary>
        /// Adds the base references first and then the slide's own asset GUID; the set absorbs
        /// duplicates.
        /// </summary>
        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            mediaReferences.Add(AssetGuid);
        }

        public SlideNoteModel Note { get => GetElement<SlideNoteModel>(); set => SetElement(value); }

        [NotRequired]
        [ExplicitCopy]
        public SlideNavigationDataModel SlideNavigationData { get => FindElement<SlideNavigationDataModel>(); set => SetElement(value); }

        public SlideLayersModel SlideLayers { get => GetElement<SlideLayersModel>(); set => SetElement(value); }

        [NotRequired]
        public ResizeCalculatorModel ResizeCalculator { get => GetElement<ResizeCalculatorModel>(); set => SetElement(value); }
        [NotRequired]
        public SlideThumbnailModel Thumbnail { get => FindElement<SlideThumbnailModel>(); set => SetElement(value); }

        protected virtual string CreatePartId() => Guid.Value.MediaReferenceKey();

        /// <summary>
        /// The first get creates and caches an id through CreatePartId. Assigning a value,
        /// including null, replaces the cache, and after a null assignment the next get creates a
        /// new id.
        /// </summary>
        public string PartId
        {
            get => partId ??= CreatePartId();
            set => partId = value;
        }
        private string partId;

        protected virtual Zaldaren.Package.IModelWriter CreateSlidePartWriter(Zaldaren.Package.IModelWriter writer) => writer.AddNewSlidePart(PartId);

        /// <summary>
        /// Writes nothing when the writer already has a part with this id, so repeated calls
        /// produce a single part. The slide writer is disposed once the slide XML has been added.
        /// </summary>
        public void WritePart(Zaldaren.Package.IModelWriter writer)
        {
            if (!writer.PartExists(PartId))
                using (var slideWriter = CreateSlidePartWriter(writer))
                    slideWriter.Add(CreateXElement(slideWriter));
        }

        /// <summary>
        /// The layers child is written only when the list has children, and the thumbnail only when
        /// writing to a file; all other children follow the base rule.
        /// </summary>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer) =>
                    childElement switch
                    {
                        SlideLayersModel x => x.HasChildren,
                        SlideThumbnailModel x => writer.IsWritingToFile(),
                        _ => base.CanAddChildContent(childElement, writer)
                    };

        protected override ModelElement CloneModel(bool deep) => CloneModel<SlideModel>(deep);

        public static class Messages
        {
            /// <summary>
            /// Resolved on the first Dispatch. Lazy's default thread-safe mode means that
            /// concurrent first calls, such as those from SlidesModel's parallel load, share one
            /// resolved dispatcher.
            /// </summary>
            private static readonly Lazy<IModelEventDispatcher> Dispatcher = new(AutofacContainer.Resolve<IModelEventDispatcher>);

            public static void Dispatch<TMessage>(TMessage message) => Dispatcher.Value.Dispatch(message);

            public abstract class SlideMessage(SlideModel slideModel)
            {
                public SlideModel SlideModel { get; } = slideModel;
            }

            public sealed class SlideLoaded(SlideModel slideModel) : SlideMessage(slideModel)
            {
            }

            public sealed class SlideSaved(SlideModel slideModel) : SlideMessage(slideModel)
            {
            }
        }

        public static class Defaults
        {
            public const string LayoutType = "Content";
        }
    }
}
