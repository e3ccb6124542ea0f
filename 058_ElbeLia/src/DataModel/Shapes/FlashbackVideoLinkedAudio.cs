/*
 * A video shape built on the linked-audio shape model. The parameterless constructor starts from a
 * new, empty model, and the private constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.Design.Shapes;

namespace ElbeLia.DataModel.Shapes
{
    [Serializable]
    public sealed class FlashbackVideoLinkedAudio : FlashbackVideo<FlashbackVideoLinkedAudioShapeModel>
    {
        public FlashbackVideoLinkedAudio() : base(new FlashbackVideoLinkedAudioShapeModel())
        {
        }

        public FlashbackVideoLinkedAudio(FlashbackVideoLinkedAudioShapeModel model) : base(model)
        {
        }

        private FlashbackVideoLinkedAudio(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
