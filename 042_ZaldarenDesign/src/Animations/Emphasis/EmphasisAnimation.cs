/*
 * Common base for shape emphasis animations, holding duration, amount, easing and an optional
 * property bag for subtype values. Each setter ignores an unchanged value; otherwise it calls the
 * base MakeDirty and also marks any current project dirty. State is stored two ways: as attributes
 * plus an optional propBag child through CreateXElement and ReadXElement, and as SerializationInfo
 * entries through GetObjectData and SetObjectData, which back the Save and Restore history
 * snapshots. Only the parameterless constructor runs Initialize, so only new animations get the
 * 750 ms default duration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using EmphasisAmount = Zaldaren.Enums.EmphasisAmount;
using EmphasisEasing = Zaldaren.Enums.EmphasisEasing;

namespace Zaldaren.Design.Animations.Emphasis;

[Serializable]
internal abstract class EmphasisAnimation : CollectionItem, IShapeEmphasisAnimation, IHistoryData
{
    private TimeSpan duration;
    private EmphasisAmount emphasisAmount = EmphasisAmount.Medium;
    private EmphasisEasing easing = EmphasisEasing.InOut;
    private IPropertyBag propertyBag;

    protected IPropertyBag AdditionalProperties => this.propertyBag ??= new PropertyBag();

    public abstract ShapeEmphasisAnimation EmphasisType { get; }

    public TimeSpan Duration
    {
        get => this.duration;
        set
        {
            // The early return keeps a no-op assignment from dirtying the project; the other two
            // setters follow the same rule.
            if (this.duration == value) return;
            this.duration = value;
            this.MakeDirty();
        }
    }

    public EmphasisAmount EmphasisAmount
    {
        get => this.emphasisAmount;
        set
        {
            if (this.emphasisAmount == value) return;
            this.emphasisAmount = value;
            this.MakeDirty();
        }
    }

    public EmphasisEasing Easing
    {
        get => this.easing;
        set
        {
            if (this.easing == value) return;
            this.easing = value;
            this.MakeDirty();
        }
    }

    public AiAnimationGenerationData AnimationGenerationData { get; set; }

    /// <summary>
    /// Initialize is virtual and runs before any derived constructor body, so an override must not
    /// depend on derived fields.
    /// </summary>
    protected EmphasisAnimation()
    {
        this.Initialize();
    }

    /// <summary>
    /// Skips Initialize, so the copy keeps the source duration; the bag goes through ObjectCloner.
    /// </summary>
    protected EmphasisAnimation(EmphasisAnimation other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        this.duration = other.duration;
        this.emphasisAmount = other.emphasisAmount;
        this.easing = other.easing;
        this.propertyBag = ObjectCloner.CloneMember(other.propertyBag, copyOptions);
    }

    /// <summary>
    /// Field initialisers supply Medium and InOut, then ReadXElement overwrites every field.
    /// </summary>
    protected EmphasisAnimation(XElement element, IXContext context)
    {
        this.ReadXElement(element, context);
    }

    protected EmphasisAnimation(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void MakeDirty()
    {
        base.MakeDirty();
        ProjectProvider.Current?.MakeDirty(false);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement element = base.CreateXElement(writer);
        element.Add(new XAttribute(SerializationConstants.Duration, this.duration));
        element.Add(EnumValue.ToXAttribute(SerializationConstants.Amount, this.emphasisAmount));
        element.Add(EnumValue.ToXAttribute(SerializationConstants.Easing, this.easing));

        // An empty bag, such as one created just by reading AdditionalProperties, writes no
        // propBag child.
        if (this.propertyBag is { Count: > 0 })
            element.Add(this.propertyBag.CreateXElement(writer, SerializationConstants.PropBag));

        return element;
    }

    public override void ReadXElement(XElement element, IXContext context)
    {
        base.ReadXElement(element, context);
        // The explicit TimeSpan cast throws on a missing dur attribute, so that attribute is
        // required.
        this.duration = (TimeSpan)element.Attribute(SerializationConstants.Duration);
        this.emphasisAmount = element.Attribute<EmphasisAmount>(SerializationConstants.Amount);
        this.easing = element.Attribute<EmphasisEasing>(SerializationConstants.Easing);
        // A missing propBag child resets the bag to null instead of keeping the current one.
        this.propertyBag = element.HasElement(SerializationConstants.PropBag)
            ? new PropertyBag(element.Element(SerializationConstants.PropBag), context)
            : null;
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        // Feeds the saved entries back through SetObjectData, with the history state carried in
        // the StreamingContext, and calls Command.NotifyShapeAnimationChanged only after all
        // values are back.
        this.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        Command.NotifyShapeAnimationChanged();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.Duration, this.duration);
        info.AddValue(SerializationConstants.Amount, this.emphasisAmount);
        info.AddValue(SerializationConstants.Easing, this.easing);
        info.AddValue(SerializationConstants.PropBag, this.propertyBag);
    }

    /// <summary>
    /// Handles one entry per call: the base class gets first claim, then each key here is tried in
    /// turn; true ends the search, and false marks the entry as unknown at this level.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;

        TimeSpan durationValue = this.duration;
        if (Zaldaren.Runtime.Serialization.Serialization.GetTimeSpan(entry, c, SerializationConstants.Duration, ref durationValue))
        {
            this.duration = durationValue;
            return true;
        }

        object v;
        if ((v = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.Amount)) is not null)
        {
            // Unboxing throws unless the entry holds an EmphasisAmount.
            this.emphasisAmount = (EmphasisAmount)v;
            return true;
        }

        if ((v = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.Easing)) is not null)
        {
            this.easing = (EmphasisEasing)v;
            return true;
        }

        if ((v = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.PropBag)) is not null)
        {
            this.propertyBag = (IPropertyBag)v;
            return true;
        }

        return false;
    }

    protected virtual void Initialize()
    {
        this.Duration = TimeSpan.FromMilliseconds(750);
    }

    /// <summary>
    /// Short keys used both as XML names and as SerializationInfo entry names.
    /// </summary>
    private static class SerializationConstants
    {
        internal const string Duration = "dur";
        internal const string Amount = "amt";
        internal const string Easing = "eas";
        internal const string PropBag = "propBag";
    }
}
