using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Collections;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.DataModel.Slides
{
    /// <summary>
    /// Represents a slide or <see cref="Scene"/> in an <see cref="Zaldaren.DataModel.Presentation"/>.
    /// </summary>
    /// <seealso cref="SlideCollection{T}" />
    /// <seealso cref="IShapeCollection" />
    /// <seealso cref="IShapeManager" />
    /// <seealso cref="IQuestionShapes" />
    /// <seealso cref="View.View" />
    [Serializable]
    public sealed class Slide : Slide<SlideModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Slide" /> class.
        /// </summary>
        public Slide() : this((ISlides) null, new())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slide" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public Slide(SlideModel model) : this(null, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slide" /> class.
        /// </summary>
        /// <param name="slides">The slides collection.</param>
        public Slide(ISlides slides) : this(slides, new())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slide" /> class.
        /// </summary>
        /// <param name="slides">The slides collection.</param>
        /// <param name="model">The model.</param>
        public Slide(ISlides slides, SlideModel model) : base(slides, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slide" /> class from serialization information.
        /// </summary>
        /// <param name="info">The serialization information used to deserialize the object.</param>
        /// <param name="context">The context of the serialization process.</param>
        /// <remarks>
        /// This constructor is used by the serialization framework to intercept the deserialization process before 'OnDeserialization' is called.
        /// </remarks>
        private Slide(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
