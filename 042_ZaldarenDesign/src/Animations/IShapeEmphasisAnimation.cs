/*
 * Declares one emphasis animation on a shape: a read-only type, a settable Guid, duration, amount,
 * easing and AI data, with history and binary serialization.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using System;
using System.Runtime.Serialization;
using Zaldaren.Design.Ai;

namespace Zaldaren.Design.Animations
{
    public interface IShapeEmphasisAnimation 
        : IHistoryData, ISerializable
    {
        ShapeEmphasisAnimation EmphasisType { get; }
        Guid Guid { get; set; }
        TimeSpan Duration { get; set; }
        EmphasisAmount EmphasisAmount { get; set; }
        EmphasisEasing Easing { get; set; }
        AiAnimationGenerationData AnimationGenerationData { get; set;}
    }
}
