/*
 * Declares a shape's entrance or exit animation, with its duration, AnimateByLevel, ShapeAnimation
 * kind and AI generation data, plus history, binary and XML serialization. CreateAnimation builds
 * an IAnimation from an id and a duration.
 */
using Zaldaren.Model.Animations;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Ai;

namespace Zaldaren.Design.Animations
{
    public interface IShapeAnimation : IAnimation, IHistoryData, ISerializable, IXElementCreator
    {
        TimeSpan Duration { get; set; }
        AnimateByLevel Level { get; set; }
        ShapeAnimation ShapeAnimation { get; }
        AiAnimationGenerationData AnimationGenerationData { get; set;}

        IAnimation CreateAnimation(string id, TimeSpan duration, bool exit = false);
        void WriteToElement(XElement element);
    }
}
