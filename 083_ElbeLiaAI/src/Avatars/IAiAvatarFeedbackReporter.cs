using System;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Translation;

namespace ElbeLia.AI.Avatars;

/// <summary>
/// Sends a rating of an avatar video to the AI service; a failure is reported through onFailure.
/// </summary>
internal interface IAiAvatarFeedbackReporter
{
    void Submit(
        IAiAvatarShape avatarShape,
        ILanguage targetLanguage,
        FeedbackRating rating,
        string reasonKey,
        string detailText,
        bool hasContactConsent,
        Action onFailure);
}
