/*
 * A single slide used when the player writes an interaction preview of a 360-degree image. Its
 * only shape is the image, its id is the image's unique key, and its slide object copies the
 * parent slide's size with an empty timeline.
 */
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    internal sealed class ThreeSixtyDegreeMediaPreviewInteractionSlide : IPlayerSlide
    {
        private readonly IThreeSixtyDegreeImageShape image;

        public string Id => image.UniqueKey;

        public IList<IPlayerShape> GetShapes(IPlayerService service)
        {
            // The as cast puts a null entry in the list if the shape does not implement
            // IPlayerShape.
            return new List<IPlayerShape> { image as IPlayerShape };
        }

        public void AssignTabOrderForPublish()
        {
        }

        public void OnWrite(IPlayerService service, bwSlideBase slideBase)
        {

        }

        /// <summary>
        /// Progress is counted as one slide.
        /// </summary>
        public ProgressCounts GetProgressStepCounts(IPlayerServiceState serviceState)
        {
            return new ProgressCounts { SlideCount = 1 };
        }

        public bool IncludeInOutline => false;

        public string? PublishString { get; set; }

        public bool TrackViews => false;

        public ThreeSixtyDegreeMediaPreviewInteractionSlide(IThreeSixtyDegreeImageShape image)
        {
            this.image = image;
        }

        public bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer)
        {
            // <SLIDE id="Slide1" name="Slide 1" resume="false" duration> <PARAM name="width" value="960"/> <PARAM name="height" value="540"/> </SLIDE>

            var slide = new bwSlide
            {
                Id = image.UniqueKey,
                Title = image.Name,
                Resume = false,
                Timeline = new bwTimeline(),
                Width = image.Slide.Size.Width,
                Height = image.Slide.Size.Height,
            };

            return slide;
        }

        public IList<IPlayerSlideLayer> GetSlideLayers(IPlayerService service)
        {
            // No layers are returned, as null rather than an empty list.
            return null;
        }
    }
}
