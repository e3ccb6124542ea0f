/*
 * Declares a feedback source that exposes its text type, slide type, hyperlinks, a mutable trigger
 * list and a feedback sub-slide getter. It also defines enums for feedback text kinds and hotspot
 * shapes.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Forms.FormView.GridListTranslators;

internal interface IFeedbackProvider
{
    InteractionFeedbackTextType FeedbackTextType { get; }

    FeedbackSlideType FeedbackSlideType { get; }

    IHyperlinkList FeedbackHyperlinks { get; }

    List<ITriggerBase> Triggers { get; }

    ISubSlide GetFeedbackSubSlide(bool force);
}

public enum InteractionFeedbackTextType
{
    Correct,
    Incorrect,
    Survey,
    TryAgain,
    Review
}

public enum HotspotType
{
    Oval,
    Rectangle,
    Freeform
}
