/*
 * Holds a scene's slides whose child models are StorylineZoomPanSlideBaseModel. Each child slide
 * instance is created by passing its model to ClassFactory.CreateSlide.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Design.Instances;
using Zaldaren.Design.IO;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Behaviors;
using Zaldaren.Drawing;
using Zaldaren.Duplicate;
using Zaldaren.Global;
using Zaldaren.Magnification;
using Zaldaren.Model;
using Zaldaren.Model.Assets;
using Zaldaren.Model.ZoomPan;
using Zaldaren.Player.Outline;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Media;
using ElbeLia.Properties;
using ElbeLia.Shapes;
namespace ElbeLia.DataModel.Slides
{
    [Serializable]
    public sealed class MovieSlides : Slides<MovieSlidesModel, StorylineZoomPanSlideBaseModel>
    {
        /// <summary>
        /// Casts the owning project to Story. An owner that is not a Story throws
        /// InvalidCastException.
        /// </summary>
        public Story Story => (Story)this.Project;

        public MovieSlides(IScene scene, MovieSlidesModel model) : base(scene, model)
        {
        }

        public MovieSlides(IScene scene) : base(scene, new MovieSlidesModel())
        {
        }

        private MovieSlides(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override ISlide CreateSlideInstance(StorylineZoomPanSlideBaseModel childModel)
        {
            return ClassFactory.CreateSlide(childModel);
        }
    }
}
