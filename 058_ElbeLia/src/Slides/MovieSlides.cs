/*
 * Gives the design layer a slide collection whose slides are all exZoomPanSlideBase instances,
 * whether new or loaded from XML. Story exposes the inherited project as a Story.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Slides
{
    [Serializable]
    public sealed class MovieSlides : Zaldaren.Design.Slides
    {
        /// <summary>
        /// Casts the inherited Project, so reading this throws InvalidCastException when the
        /// project is not a Story.
        /// </summary>
        public Story Story { get { return (Story)Project; } }

        public MovieSlides(IScene scene)
            : base(scene)
        {
        }

        public MovieSlides(MovieSlides other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public MovieSlides(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        protected override ISlide CreateSlideInstance()
        {
            // A new slide is given this collection as its owner.
            return new exZoomPanSlideBase(this);
        }

        protected override ISlide CreateSlideInstance(XElement xelement, IXContext context)
        {
            // A slide read from XML gets only its element and context, not this collection.
            return new exZoomPanSlideBase(xelement, context);
        }

        /// <summary>
        /// The error flag on Obsolete makes any source that calls this constructor fail to compile.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private MovieSlides(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
