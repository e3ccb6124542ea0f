/*
 * Binds the generic FlashbackVideo base to FlashbackVideoShapeModel, creating a new model or
 * wrapping a given one, plus a serialization constructor.
 */
using Zaldaren.DataModel.Storyline.Shapes;
using System;
using System.Runtime.Serialization;

namespace ElbeLia.DataModel.Shapes
{
  [Serializable]
  public sealed class FlashbackVideo : FlashbackVideo<FlashbackVideoShapeModel>
  {
    public FlashbackVideo() : base(new FlashbackVideoShapeModel()) { }

    public FlashbackVideo(FlashbackVideoShapeModel model) : base(model) { }

    private FlashbackVideo(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}
