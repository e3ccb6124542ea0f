/*
 * A result layer sub-slide that also passes GUID changes on to the results interaction of its root
 * slide.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Enums;
using ElbeLia.Quiz;
using ElbeLia.Quiz.Modes;
using ElbeLia.Shared.Quiz.Selection;
using ElbeLia.Shared.Quiz.Trigger;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;

using Zaldaren.DataModel.Enums;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz.Builder;
using ElbeLia.Shapes;
using ElbeLia.Shared.Quiz;
using ElbeLia.Shared.Quiz.Trigger.Event.Result;
using ElbeLia.Shared.Shapes;
using ElbeLia.Slides;
using Zaldaren.Design.Triggers;
using ElbeLia.Shapes.Interactions;
using Zaldaren.DataModel.Storyline.Slides;
using ElbeLia.Shared.Quiz.Trigger.Models.ResultTriggers;
using Zaldaren.Design.DataModel.Slides;
using Zaldaren.Timeline.Model;

namespace ElbeLia.DataModel.Slides;

/// <summary>
/// Result subslide
/// Contained tp a StorylineSlide
/// </summary>
[Serializable]
public sealed class ResultSubSlide : SubSlide<ResultSlideLayerModel>
{
    public ResultSubSlide(ISubSlides slides, ResultSlideLayerModel model) : base(slides, model)
    {
    }

    private ResultSubSlide(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// After the base update, the same event args go to the results interaction when the root is a
    /// storyline slide that has one. The cast to ITimeCollectionItem is direct, so an interaction
    /// that does not implement it throws InvalidCastException.
    /// </summary>
    public override void UpdateGuids(GuidChangedEventArgs e)
    {
        base.UpdateGuids(e);
        if (RootSlide is IStorylineSlideBase stSlide)
        {
            if (stSlide.GetInteraction() is IResultsInteraction resultInteraction)
            {
                ((ITimeCollectionItem) resultInteraction).UpdateGuids(e);
            }
        }
    }
}
