using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using System;

namespace Zaldaren.Design.Localization.ViewModel;

internal sealed class LocalizationCsatFrequency
{
    private const int AllowedSkipCount = 3;
    
    private readonly IStorylineContext storylineContext = ContainerFactoryBase.Container.Resolve<IStorylineContext>();
    
    private IProject Project => storylineContext.Project;

    private DateTime LastSubmitted
    {
        get => Project.LocalizationCsatLastSubmitted;
        set => Project.LocalizationCsatLastSubmitted = value;
    }

    private DateTime LastSkipped
    {
        get => Project.LocalizationCsatLastSkipped;
        set => Project.LocalizationCsatLastSkipped = value;
    }

    private int SkipCount
    {
        get => Project.LocalizationCsatSkipCount;
        set => Project.LocalizationCsatSkipCount = value;
    }

    private bool SkippedMoreThan90DaysAgo => LastSkipped.AddDays(90) <= DateTime.UtcNow;

    private void ResetSkipCount() => SkipCount = 0;
    
    /// <summary>
    /// Never submitted and never skipped: show. With 3 or more skips, wait 90 days after the last
    /// skip. Otherwise wait 30 days after the last submission. For example, one skip with no
    /// submission leaves LastSubmitted at MinValue, so the survey shows again.
    /// </summary>
    public bool CanShowSurvey()
    {
        if (SkipCount == 0 && LastSubmitted == DateTime.MinValue)
            return true;

        if (SkipCount >= AllowedSkipCount)
            return SkippedMoreThan90DaysAgo;

        return LastSubmitted.AddDays(30) <= DateTime.UtcNow;
    }

    public void SurveySubmitted()
    {
        ResetSkipCount();
        LastSubmitted = DateTime.UtcNow;
    }

    public void SurveySkipped()
    {
        // Once the 90 day cooldown has passed, the count restarts, so this skip makes it 1 rather
        // than 4.
        if (SkipCount >= AllowedSkipCount && SkippedMoreThan90DaysAgo)
            ResetSkipCount();
        
        SkipCount++;
        LastSkipped = DateTime.UtcNow;
    }
}

public sealed record LocalizationCsatSurveySatisfactionOption
{
    public LocalizationCsatRating Rating { get; set; }
    public string Label { get; set; }
}
