using System;
using System.Xml.Linq;
using Zaldaren.Design.Animations;

namespace Zaldaren.Design.Ai;

/// <summary>
/// A record, so value equality compares the animation JSON and the trigger JSON.
/// </summary>
[Serializable]
public sealed record AiAnimationGenerationData : IAiGenerationData
{
    public const string DefaultSerializationString = "animationGenerationData";
    private const string TriggerSerializationString = "triggerData";
    private readonly string animationJson;

    /// <summary>
    /// Left mutable so the trigger JSON can be attached after construction; all other state is
    /// init-only.
    /// </summary>
    private string customTriggerAnimationJson;

    public string AnimationJson
    {
        get => animationJson;
        init => animationJson = value;
    }

    /// <summary>
    /// Json value of the animation that triggered the emphasis effect when <see cref="IShapeEmphasisAnimation.AnimationGenerationData"/>. isn't null.
    /// </summary>
    public string EmphasisTriggerDataJson
    {
        get => customTriggerAnimationJson;
        set => customTriggerAnimationJson = value;
    }

    /// <param name="shapeAnimation">Animation to generate json for.</param>
    public AiAnimationGenerationData(IShapeAnimation shapeAnimation)
    {
        // The JSON reflects whatever Newtonsoft.Json serializes from the runtime object's public
        // properties.
        AnimationJson = Newtonsoft.Json.JsonConvert.SerializeObject(shapeAnimation);
    }

    /// <param name="emphasisAnimation">Emphasis animation to generate json for.</param>
    public AiAnimationGenerationData(IShapeEmphasisAnimation emphasisAnimation)
    {
        AnimationJson = Newtonsoft.Json.JsonConvert.SerializeObject(emphasisAnimation);
    }

    /// <param name="element">Element to deserialize data from. See <see cref="AiAnimationGenerationData.ToXElement"/>.</param>
    public AiAnimationGenerationData(XElement element)
    {
        // An empty element leaves both JSON values null, matching what ToXElement writes for blank
        // JSON.
        if (element.IsEmpty)
        {
            return;
        }

        AnimationJson = element.Value;
        // The trigger JSON travels as an attribute, so it is only read when present and not blank.
        var emphasisTriggerString = element.Attribute(TriggerSerializationString)?.Value;
        if (!string.IsNullOrWhiteSpace(emphasisTriggerString))
        {
            EmphasisTriggerDataJson = emphasisTriggerString;
        }
    }

    /// <param name="animationJson">Json string of the animation..</param>
    public AiAnimationGenerationData(string animationJson)
    {
        AnimationJson = animationJson;
    }

    /// <summary>
    /// Creates a deep copy of the specified <see cref="IAiGenerationData"/> object.</summary>
    /// <param name="copyOptions">The copy options.</param>
    public AiAnimationGenerationData(AiAnimationGenerationData other, CopyOptions copyOptions) : this(other)
    { }

    /// <returns>The XML version of the current AI animation JSON data for serializing the animations.</returns>
    public XElement ToXElement(XName name)
    {
        var element = new XElement(name);
        // Blank JSON yields an empty element, and the trigger attribute is then dropped even if
        // set.
        if (string.IsNullOrWhiteSpace(AnimationJson))
        {
            return element;
        }

        element.SetValue(AnimationJson);
        if (!string.IsNullOrWhiteSpace(EmphasisTriggerDataJson))
        {
            element.Add(new XAttribute(TriggerSerializationString, EmphasisTriggerDataJson));
        }

        return element;
    }
}
