/*
 * Defines the concrete sub-slide type, backed by a SlideLayerModel and owned by an ISubSlides
 * collection. Each constructor hands its model and owner to the generic base. The XML path builds
 * its candidate through the separate Zaldaren.Design.SubSlide type.
 */
namespace Zaldaren.Design.DataModel.Slides
{
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Zaldaren.Collections;
    using Zaldaren.DataModel.Collections;
    using Zaldaren.Design.Triggers;
    using Zaldaren.DataModel.Design.Slides;
    using Zaldaren.Globalization;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Drawing.Imaging;
    using System;
    using Zaldaren.Model;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Drawing;
    using Zaldaren.Media;
    using Zaldaren.Design.DataModel.Slides;

    /// <summary>
    /// The SubSlide class.
    /// </summary>
    [Serializable]
    public sealed class SubSlide : SubSlide<SlideLayerModel>
    {
        /// <summary>
        /// Starts from a new, empty SlideLayerModel.
        /// </summary>
        public SubSlide(ISubSlides slides)
            : base(slides, new SlideLayerModel())
        {
        }

        public SubSlide(ISubSlides slides, SlideLayerModel model)
            : base(slides, model)
        {
        }

        #region Serialization Constructors

        /// <summary>
        /// Initializes a new instance of the SubSlide class.
        /// </summary>
        private SubSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        protected override ISlideBase CreateExperimentCandidate(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            // Builds the candidate as a Zaldaren.Design.SubSlide from the XML element and context,
            // not as an instance of this class.
            return new Zaldaren.Design.SubSlide(xelement, context);
        }
    }
}
