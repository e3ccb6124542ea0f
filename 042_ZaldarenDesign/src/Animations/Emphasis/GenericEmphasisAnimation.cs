/*
 * Represents one emphasis animation whose kind comes from an EmphasisAnimationInfo, stored with
 * its duration, amount, easing, optional property bag and optional AI generation data.
 * CreateXElement and ReadXElement carry these values as XML, while GetObjectData and SetObjectData
 * carry them as named entries for history snapshots taken by Save and replayed by Restore. Public
 * setters go through SetProperty, which writes and calls MakeDirty only on a real change.
 */
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Animations.Emphasis
{
/// <summary>
///     Represents a generic shape animation
/// </summary>
[Serializable]
public class GenericEmphasisAnimation : CollectionItem, IShapeEmphasisAnimation, IHistoryData, ISerializable
{
    /// <summary>
    /// Keys for the history entries written by GetObjectData and matched in SetObjectData; the XML
    /// path uses the same literal strings inline.
    /// </summary>
    private static class SerializationConstants
    {
        internal const string EmphasisType = "type";
        internal const string Duration = "dur";
        internal const string Amount = "amt";
        internal const string Easing = "eas";
        internal const string PropBag = "propBag";
    }

    /// <summary>
    /// Drives EmphasisType, the XML element name and the required manifests; it comes from the
    /// constructor argument, from the element name, or from a saved EmphasisType entry.
    /// </summary>
    protected EmphasisAnimationInfo animationInfo;
    private TimeSpan duration;
    private EmphasisAmount emphasisAmount = EmphasisAmount.Medium;
    private EmphasisEasing easing = EmphasisEasing.InOut;
    /// <summary>
    /// Stays null until AdditionalProperties first reads it, so an animation that never uses extra
    /// properties writes no propBag element.
    /// </summary>
    private IPropertyBag propertyBag;

    /// <summary>
    ///     Gets the type of emphasis
    /// </summary>
    public ShapeEmphasisAnimation EmphasisType => animationInfo.EmphasisType;

    /// <summary>
    ///     Gets or sets the animation duration
    /// </summary>
    public TimeSpan Duration
    {
        get => duration;
        set => SetProperty(value, () => duration, val => duration = val);
    }

    /// <summary>
    ///     Gets or sets the emphasis amount
    /// </summary>
    public EmphasisAmount EmphasisAmount
    {
        get => emphasisAmount;
        set => SetProperty(value, () => emphasisAmount, val => emphasisAmount = val);
    }

    /// <summary>
    ///     Gets or sets the easing
    /// </summary>
    public EmphasisEasing Easing
    {
        get => easing;
        set => SetProperty(value, () => easing, val => easing = val);
    }

    /// <summary>
    ///     Gets or sets the shape animation generation data set by AI.
    /// </summary>
    public Design.Ai.AiAnimationGenerationData? AnimationGenerationData { get; set; }

    /// <summary>
    ///     Gets animation's property bag for additional, optional properties
    /// </summary>
    protected IPropertyBag AdditionalProperties => propertyBag ??= new PropertyBag();

    /// <summary>
    /// The element name encodes the emphasis kind; the XML constructor maps it back through
    /// GetInfoFromXmlElementName.
    /// </summary>
    protected override XName XName => animationInfo.XmlElementName;

    /// <summary>
    ///     Initializes a new instance of the <see cref="GenericEmphasisAnimation" /> class.
    /// </summary>
    /// <param name="animationInfo">The animation information</param>
    public GenericEmphasisAnimation(EmphasisAnimationInfo animationInfo)
    {
        this.animationInfo = animationInfo;
        // animationInfo is assigned first so the object is complete before Initialize runs;
        // Initialize is virtual, so a subclass override also runs here.
        Initialize();
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="GenericEmphasisAnimation" /> class.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <param name="copyOptions">The copy options.</param>
    public GenericEmphasisAnimation(GenericEmphasisAnimation other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Fields are assigned directly, so copying never calls MakeDirty; the bag and AI data go
        // through ObjectCloner with the same copy options.
        animationInfo = other.animationInfo;
        duration = other.duration;
        emphasisAmount = other.emphasisAmount;
        easing = other.easing;
        propertyBag = ObjectCloner.CloneMember(other.propertyBag, copyOptions);
        AnimationGenerationData = ObjectCloner.CloneMember(other.AnimationGenerationData, copyOptions);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="GenericEmphasisAnimation" /> class.
    /// </summary>
    /// <param name="element">The animation element.</param>
    public GenericEmphasisAnimation(XElement element, Zaldaren.Runtime.Serialization.IXContext context)
    {
        string name = element.Name.LocalName;
        // The kind must be known before ReadXElement, since it is not stored as an attribute.
        animationInfo = EmphasisAnimationInfo.GetInfoFromXmlElementName(name);
        ReadXElement(element, context);
    }

    /// <inheritdoc />
    protected GenericEmphasisAnimation(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <inheritdoc />
    public override void MakeDirty()
    {
        base.MakeDirty();
        // With no current project, only the item itself is marked dirty.
        ProjectProvider.Current?.MakeDirty(false);
    }

    /// <inheritdoc />
    public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer)
    {
        XElement element = base.CreateXElement(writer);
        // Written in XML duration form and read back by the TimeSpan cast in ReadXElement.
        element.Add(new XAttribute("dur", duration));
        element.Add(EnumValue.ToXAttribute("amt", emphasisAmount));
        element.Add(EnumValue.ToXAttribute("eas", easing));
        // A null bag makes the comparison false, so both null and empty bags are skipped.
        if (propertyBag?.Count > 0)
        {
            element.Add(propertyBag.CreateXElement(writer, "propBag"));
        }

        if (AnimationGenerationData != null)
        {
            // ToXElement returns an empty element when the JSON is blank, and reading that back
            // leaves AnimationJson unset.
            element.Add(AnimationGenerationData.ToXElement("animationGenerationData"));
        }

        //Add required manifests
        foreach (var manifest in animationInfo.RequiredManifests)
        {
            ((Zaldaren.Package.IModelWriter)writer).AddFeatureReference(manifest.FeatureName);
        }

        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement element, Zaldaren.Runtime.Serialization.IXContext context)
    {
        base.ReadXElement(element, context);
        // The explicit cast throws if the dur attribute is missing, so every element must carry
        // it.
        duration = (TimeSpan)element.Attribute("dur");
        emphasisAmount = element.Attribute<EmphasisAmount>("amt");
        easing = element.Attribute<EmphasisEasing>("eas");
        // The bag is cleared when its element is absent, whereas AnimationGenerationData below
        // keeps any earlier value in that case.
        propertyBag = element.HasElement("propBag") ? new PropertyBag(element.Element("propBag"), context) : null;
        if (element.HasElement("animationGenerationData"))
        {
            AnimationGenerationData = new Ai.AiAnimationGenerationData(element.Element("animationGenerationData"));
        }
    }

    public IHistoryState Save()
    {
        return History.HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        // Entries for this class are handled by the SetObjectData override below, which assigns
        // fields directly instead of using SetProperty, so the change notification is sent
        // explicitly afterwards.
        SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        Commands.Command.NotifyShapeAnimationChanged();
    }

    /// <inheritdoc />
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The emphasis kind is saved so SetObjectData can rebuild animationInfo with GetInfo.
        info.AddValue(SerializationConstants.EmphasisType, EmphasisType);
        info.AddValue(SerializationConstants.Duration, duration);
        info.AddValue(SerializationConstants.Amount, emphasisAmount);
        info.AddValue(SerializationConstants.Easing, easing);
        info.AddValue(SerializationConstants.PropBag, propertyBag);
        // Only AnimationJson is kept, under DefaultSerializationString; null or blank JSON adds no
        // entry, and SetObjectData reads it back by the same literal name.
        if (!string.IsNullOrWhiteSpace(AnimationGenerationData?.AnimationJson))
        {
            info.AddValue(Ai.AiAnimationGenerationData.DefaultSerializationString, AnimationGenerationData!.AnimationJson);
        }
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // The base class gets first claim on each entry; returning true stops the checks below,
        // and false at the end means no key here matched.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        if (entry.GetValue(SerializationConstants.EmphasisType, out ShapeEmphasisAnimation emphasisType))
        {
            animationInfo = emphasisType.GetInfo();
            return true;
        }

        // A local copy is passed by ref so duration changes only when the entry really is the
        // duration.
        var _duration = duration;
        if (entry.GetTimeSpan(c, SerializationConstants.Duration, ref _duration))
        {
            duration = _duration;
            return true;
        }

        if (entry.GetValue(SerializationConstants.Amount) is EmphasisAmount _emphasisAmount)
        {
            emphasisAmount = _emphasisAmount;
            return true;
        }

        if (entry.GetValue(SerializationConstants.Easing) is EmphasisEasing _easing)
        {
            easing = _easing;
            return true;
        }

        if (entry.GetValue(SerializationConstants.PropBag) is IPropertyBag _propertyBag)
        {
            propertyBag = _propertyBag;
            return true;
        }

        // A blank string falls through to false, so it never replaces existing AI data.
        if (entry.TryGetString(c, "animationGenerationData", out var animationGenerationDataJson) &&
            !string.IsNullOrWhiteSpace(animationGenerationDataJson))
        {
            AnimationGenerationData = new Ai.AiAnimationGenerationData(animationGenerationDataJson);
            return true;
        }

        return false;
    }

    /// <summary>
    ///     Initializes the shape animation
    /// </summary>
    protected virtual void Initialize()
    {
        // Duration starts at zero, so this counts as a change and SetProperty calls MakeDirty
        // during construction.
        Duration = TimeSpan.FromMilliseconds(750);
    }

    /// <summary>
    ///     Sets the specified property to a new value and marks the item as dirty
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value">The value.</param>
    /// <param name="getter">The property getter.</param>
    /// <param name="setter">The property setter</param>
    protected void SetProperty<T>(T value, Func<T> getter, Action<T> setter)
    {
        var current = getter();
        // Static Equals handles null and compares by value; setting Duration to 750 ms when it
        // already is 750 ms neither writes nor calls MakeDirty.
        if (Equals(current, value))
        {
            return;
        }

        setter(value);
        MakeDirty();
    }
}
}
