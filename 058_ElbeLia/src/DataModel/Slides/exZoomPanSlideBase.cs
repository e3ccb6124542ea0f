/*
 * Binds the generic zoom-pan slide base to StorylineZoomPanSlideBaseModel, forwards every
 * constructor unchanged to that base, and, when rebuilding from saved XML, returns the separate
 * runtime slide class of the same name.
 */
using Zaldaren.Design;
using Zaldaren.DataModel.Storyline.Slides;
using System;
using System.Xml.Linq;

namespace ElbeLia.DataModel.Slides
{
    [Serializable()]
    public sealed class exZoomPanSlideBase : exZoomPanSlideBase<StorylineZoomPanSlideBaseModel>
    {
        /// <summary>
        /// Supplies a new, empty model when only the slides collection is given.
        /// </summary>
        public exZoomPanSlideBase(ISlides slides) : base(slides, new StorylineZoomPanSlideBaseModel()) { }

        public exZoomPanSlideBase(StorylineZoomPanSlideBaseModel model) : base(model) { }

        public exZoomPanSlideBase(ISlides slides, StorylineZoomPanSlideBaseModel model) : base(slides, model) { }

        /// <summary>
        /// Deserialization constructor; it only hands the stored data to the base.
        /// </summary>
        private exZoomPanSlideBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Builds the slide type from the ElbeLia.Slides namespace out of saved XML, not
        /// this data-model class.
        /// </summary>
        protected override ISlideBase CreateExperimentCandidate(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            // The full namespace is required here, since the bare name would resolve to this class
            // itself.
            return new ElbeLia.Slides.exZoomPanSlideBase(xelement, context);
        }
    }
}
