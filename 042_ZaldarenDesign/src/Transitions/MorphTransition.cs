/*
 * Morph transition with a fixed type and a 700 ms default that reports analytics events.
 * Parameterless, copy and serialization construction send morph-transition-added, while the
 * XElement constructor sends nothing; TrackPublishAnalytics sends the separate publish event. Both
 * build their payload in GetAnalytics, which counts slides of the current project whose transition
 * is Morph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Design.Transitions;

[Serializable]
public sealed class MorphTransition : Transition
{
    public const string LocalName = "morph";

    public override XName XName => LocalName;

    public override SlideTransition SlideTransition => SlideTransition.Morph;

    public override TransitionType TransitionType => TransitionType.Morph;

    public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(700);

    public MorphTransition()
    {
        TrackAddEvent();
    }

    public MorphTransition(MorphTransition other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        TrackAddEvent();
    }

    public MorphTransition(XElement xelement)
        : base(xelement)
    {
    }

    internal MorphTransition(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        TrackAddEvent();
    }

    public static void TrackPublishAnalytics(Guid publishInstanceId)
    {
        Dictionary<string, object> analytics = GetAnalytics(0);

        if (analytics is not null)
        {
            // The publish id joins the count in the same payload.
            analytics.Add("publish-instance-id", publishInstanceId);
            Zaldaren.Instances.Analytics.Track("morph-transition-publish", analytics);
        }
    }

    static void TrackAddEvent()
    {
        Dictionary<string, object> analytics = GetAnalytics(1);
        if (analytics is not null)
            Zaldaren.Instances.Analytics.Track("morph-transition-added", analytics);
    }
    
    /// <summary>
    /// Returns null when there is no current project or no scene list, and then no event is
    /// tracked. The count adds offset: with three morph slides, an added event reports 4 and a
    /// publish event reports 3.
    /// </summary>
    static Dictionary<string, object> GetAnalytics(int offset)
    {
        var scenes = ProjectProvider.Current?.GetAllScenes();
        if (scenes is null)
            return null;

        int morphCount = scenes.SelectMany(scene =>
            scene.Slides.Where(slide =>
                slide.Transition.TransitionType == TransitionType.Morph))
                .Count() + offset;

        return new Dictionary<string, object>
        {
            { "morph-transition-count", morphCount },
        };
    }
}
