/*
 * Declares the non-generic recording slide over StorylineRecordingSlideModel, adding only model
 * and serialization constructors that pass straight to the base.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Slides;

namespace ElbeLia.DataModel.Slides
{
    [Serializable]
    public sealed class exRecordingSlide : exRecordingSlide<StorylineRecordingSlideModel>
    {
        public exRecordingSlide(StorylineRecordingSlideModel model) : base(model)
        {
        }

        private exRecordingSlide(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }
}
