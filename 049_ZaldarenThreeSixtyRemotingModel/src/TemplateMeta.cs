/*
 * Makes a serializable copy of a template. The base constructor copies the shared package data
 * first. This constructor then wraps the thumbnail and builds a SlideMeta for each source slide,
 * each one pointing back to this copy. Equality is left entirely to the base comparison.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="ITemplateMeta" />.
    /// </summary>
    [Serializable]
    public sealed class TemplateMeta : ContentLibraryPackageMeta, ITemplateMeta
    {
        /// <summary>Constructs <see cref="TemplateMeta" />.</summary>
        /// <param name="templateMeta">The configuration used to instantiate the type.</param>
        public TemplateMeta(ITemplateMeta templateMeta)
            : base(templateMeta)
        {
            Thumbnail = new ApiAsset(templateMeta.Thumbnail);
            // Passing this gives each slide a back-reference to the copy, not to the source
            // template. ToList builds the slides once, so every enumeration of Slides returns the
            // same objects.
            Slides = templateMeta.Slides.Select(slide => new SlideMeta(this, slide)).ToList();
            Product = templateMeta.Product;
        }

        private TemplateMeta(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <inheritdoc />
        public IApiAsset Thumbnail { get; private set; }

        /// <inheritdoc />
        public IEnumerable<ISlideMeta> Slides { get; private set; }

        /// <inheritdoc cref="ITemplateMeta.Product" />
        public Product Product { get; private set; }

        /// <inheritdoc />
        public bool Equals(ITemplateMeta? other)
        {
            // Any ITemplateMeta is passed to the base Equals, so template equality follows the
            // base's rules.
            return base.Equals(other);
        }
    }
}
