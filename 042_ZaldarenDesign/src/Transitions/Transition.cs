/*
 * Base class for slide transitions, and also the slide-transition animation object used during
 * publishing. It holds a user-set Duration and persists it in three ways: as an XML element with a
 * "dur" attribute, as an ISerializable entry named "duration", and as history snapshots.
 * CreateTransition stamps an id, an exit flag, a publish duration and a slide onto this same
 * instance. The explicit IAnimation members then report that publish duration when one is set, and
 * fixed values for every other animation setting.
 */
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using IHistoryData = Zaldaren.Model.IHistoryData;
using IHistoryState = Zaldaren.Model.IHistoryState;

namespace Zaldaren.Design.Transitions;

/// <summary>
/// Represents a transition that can be between two slides.
/// </summary>
public abstract class Transition : ITransition, ISlideTransitionAnimation, IHistoryData
{
    /// <summary>
    /// Set to a unique key by the default constructor and replaced by CreateTransition; the copy,
    /// XML and serialization constructors leave it null.
    /// </summary>
    private string? id;
    private ISlideBase? slide;
    /// <summary>
    /// Null until CreateTransition sets it; while null, IAnimation.Duration falls back to the
    /// user-set Duration.
    /// </summary>
    private TimeSpan? publishDuration;

    /// <summary>
    /// Gets the duration for this <see cref="Transition"/>.
    /// </summary>
    public TimeSpan Duration { get; set; }

    /// <summary>
    /// Returns the identifier the <see cref="Transition"/> publishes to.
    /// </summary>
    /// <value>The type of the transition identifier.</value>
    public abstract XName XName { get; }

    /// <summary>
    /// Returns the type that this transition converts to when exporting to different player sizes.
    /// </summary>
    /// <value>The type of the transition.</value>
    public abstract TransitionType TransitionType { get; }

    public bool Exit { get; private set; }

    public ISlideBase? Slide => slide;

    public abstract SlideTransition SlideTransition { get; }

    public abstract TimeSpan DefaultDuration { get; }

    string? IAnimation.Id => id;

    AnimationType IAnimation.AnimationType => AnimationType.Transition;

    TimeSpan IAnimation.Duration => publishDuration ?? Duration;

    bool IAnimation.RelativeStartPoint => false;

    EasingType IAnimation.EasingType => EasingType.Linear;
    EasingDirection IAnimation.EasingDirection => EasingDirection.In;

    bool IAnimation.ShowUntilEnd => false;

    AnimationAfterEffect IAnimation.AnimationAfterEffect => AnimationAfterEffect.Hide;

    bool IAnimation.AnimateTextInReverse => false;

    AnimateByLevel IAnimation.BuildByLevelEffect => AnimateByLevel.AnimateTextByAllLevels;

    System.Drawing.Color IAnimation.DimColor => System.Drawing.Color.Black;

    bool IAnimation.IsEmphasis => false;
    bool IAnimation.IsMotionPath => false;
    AnimationTextUnitEffect IAnimation.AnimationTextUnitEffect => AnimationTextUnitEffect.ByVisbilityPercentageZero;
    bool IAnimation.AllowFullMaskUsage => false;

    /// <summary>
    /// New transitions start at 1000 ms here, whatever the subclass's DefaultDuration says.
    /// </summary>
    protected Transition()
    {
        id = CommonUtils.GetUniqueKey();
        Duration = TimeSpan.FromMilliseconds(1000);
    }

    /// <summary>
    /// Copies only Duration; the id, slide, exit flag and publish duration start empty on the copy.
    /// </summary>
    protected Transition(Transition other, CopyOptions copyOptions)
    {
        Duration = other.Duration;
    }

    protected Transition(XElement xelement)
    {
        ReadXElement(xelement);
    }

    protected Transition(SerializationInfo info, StreamingContext context)
    {
        SetObjectData(info, context);
    }

    /// <summary>
    /// Mutates and returns this same instance, so attaching it to a second slide overwrites the id,
    /// slide, exit flag and publish duration set earlier.
    /// </summary>
    public ISlideTransitionAnimation CreateTransition(string id, TimeSpan duration, ISlideBase attachedToSlide, bool exit = false)
    {
        this.id = id;
        Exit = exit;
        publishDuration = duration;
        slide = attachedToSlide;
        return this;
    }

    /// <summary>
    /// The element is named by the subclass's XName, not by the name argument, and Duration is
    /// written as the dur attribute.
    /// </summary>
    public virtual XElement CreateXElement(IXWriter? writer, XName name)
    {
        return new XElement(XName,
            new XAttribute("dur", Duration));
    }

    public virtual void ReadXElement(XElement xelement, IXContext? context = null)
    {
        // Throws when the dur attribute is absent, because converting a null attribute to a
        // non-nullable TimeSpan fails.
        Duration = (TimeSpan)xelement.Attribute("dur")!;
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("duration", Duration);
    }

    /// <summary>
    /// Offers every entry to the virtual per-entry overload, so subclasses can read their own keys
    /// while the base reads duration.
    /// </summary>
    public void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        var converter = Serialization.GetConverter(info);
        var enumerator = info.GetEnumerator();

        while(enumerator.MoveNext())
        {
            SetObjectData(enumerator.Current, converter, context);
        }
    }

    /// <summary>
    /// Duration changes only when Serialization.GetTimeSpan reports a match for "duration". The
    /// return value tells an override whether the entry was handled.
    /// </summary>
    protected virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        var temp = Duration;
        if(Serialization.GetTimeSpan(entry, c, "duration", ref temp)) {
            Duration= temp;
            return true ;
        }
        return false ;
    }

    public IHistoryState Save()
    {
        return HistoryState.FromISerializable(this, true);
    }

    public void Restore(IHistoryState state)
    {
        // Replays the snapshot's serialization info through SetObjectData and carries the state as
        // the streaming context's additional data.
        this.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
    }
}
