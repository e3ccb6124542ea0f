/*
 * Holds the state of the localization satisfaction survey shown after a publish, along with the
 * share, view and copy-link actions. Publish details come from PublishArgs. The view sets the
 * rating, factor flags and free-text reasons, and each setter notifies the display properties that
 * depend on it. The survey appears only for non-review publishes with more than one language,
 * while the frequency tracker allows it and it has not been submitted. SubmitSurvey sends one
 * analytics event and records the submission; SkipSurveyIfNotSubmitted records a skip instead.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Doubles;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using Autofac;
using Zaldaren.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Zaldaren.Design.Properties;
namespace Zaldaren.Design.Localization.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;
public sealed class LocalizationCsatSurveyViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// Milliseconds the copied state lasts before the timer clears it.
    /// </summary>
    internal const int CopyLinkInterval = 3000;

    private readonly IPublishTargets publishTargets;

    private IList<LocalizationCsatLanguageViewModel> languages;

    private LocalizationCsatRating rating;

    private LocalizationCsatRatingFactor _ratingFactor;

    private string satisfactionReasoning;

    private string otherRatingFactorReasoning;

    private bool surveySubmitted;

    private bool isLinkCopied;

    private LocalizationCsatFrequency csatFrequency;

    private DispatcherTimer copyLinkTimer;

    public PublishArgs PublishArgs { get; }

    /// <summary>
    /// Actions, files and languages are read from PublishArgs on each access.
    /// </summary>
    public IList<IPublishAction> ShareActions => PublishArgs.Actions;
        
    private IList<string> Files => PublishArgs.Files;

    public IList<ILanguage> Languages => PublishArgs.Languages;

    /// <summary>
    /// Built on first access and cached, so each language keeps the same row object that
    /// CopyLinkForLanguage resets.
    /// </summary>
    public IList<LocalizationCsatLanguageViewModel> LanguageViewModels => languages ??= Languages.Select(lang => new LocalizationCsatLanguageViewModel(lang, this)).ToList();

    /// <summary>
    /// A single language is never multi-language. Output separated into folders counts only for review publishes.
    /// </summary>
    public bool IsMultiLanguage => Languages is { Count: > 1 } && (PublishArgs.LanguageOutputType != LanguageOutputType.SeparatedIntoIndividualFolders || PublishArgs.IsReviewPublish);

    public bool ShowViewButton => PublishArgs.ViewButtonVisible;

    /// <summary>
    /// With no view button, Close appears once the survey is hidden or already submitted.
    /// </summary>
    public bool ShowCloseButton => !ShowViewButton && (!ShowSurvey || SurveySubmitted);

    /// <summary>
    /// For a review publish, IsMultiLanguage reduces to having more than one language, so a review
    /// publish with two languages is not shareable even with a view button.
    /// </summary>
    public bool IsShareable => ShowViewButton && !(PublishArgs.IsReviewPublish && IsMultiLanguage);

    public string ShareButtonText => PublishArgs.IsReviewPublish ? Resources.LocalizationCsatCopyLink : Resources.LocalizationCsatShare;

    public bool ShowShareDropDown => ShareActions.Count > 1;

    /// <summary>
    /// With more than one share action the icon is always a drop-down caret, and the copied state
    /// is not shown.
    /// </summary>
    public IconType ShareIconType => ShowShareDropDown 
        ? IconType.CaretDown 
        : IsLinkCopied  
            ? IconType.Check
            : IconType.Link;

    public bool ShowShareTooltip => IsLinkCopied;

    public string ShareTooltip => ShowShareDropDown 
        ? string.Empty 
        : IsLinkCopied
            ? Resources.LocalizationCsatLinkCopied
            : Resources.LocalizationCsatCopyLink;
        
    public LocalizationCsatRating Rating
    {
        get => rating;
        set
        {
            if (rating == value)
                return;

            // Leaving a non-satisfied rating for a satisfied one clears the factors, which are
            // only shown for non-satisfied ratings. Neutral to Satisfied clears them; None to
            // Satisfied does not, since nothing could have been chosen.
            if (rating != LocalizationCsatRating.None && !IsSatisfiedRating(rating) && IsSatisfiedRating(value))
                RatingFactor = LocalizationCsatRatingFactor.None;

            rating = value;
            NotifyPropertiesChanged(nameof(Rating), nameof(RatingFactor), nameof(ShowSatisfactionReasoning), nameof(ShowSurveyFactors), nameof(IsFeedbackProvided), nameof(SurveyComplete));
        }
    }

    /// <summary>
    /// Satisfaction choices in display order, from very satisfied to very dissatisfied.
    /// </summary>
    public List<LocalizationCsatSurveySatisfactionOption> SatisfactionOptions { get; private set; } =
    [
        new LocalizationCsatSurveySatisfactionOption { Rating = LocalizationCsatRating.VerySatisfied, Label = Resources.LocalizationCsatVerySatisfied },
        new LocalizationCsatSurveySatisfactionOption { Rating = LocalizationCsatRating.Satisfied, Label = Resources.LocalizationCsatSatisfied },
        new LocalizationCsatSurveySatisfactionOption { Rating = LocalizationCsatRating.Neutral, Label = Resources.LocalizationCsatNeutral },
        new LocalizationCsatSurveySatisfactionOption { Rating = LocalizationCsatRating.Dissatisfied, Label = Resources.LocalizationCsatDissatisfied },
        new LocalizationCsatSurveySatisfactionOption { Rating = LocalizationCsatRating.VeryDissatisfied, Label = Resources.LocalizationCsatVeryDissatisfied }
    ];

    /// <summary>
    /// Factor choices shown for non-satisfied ratings; the view ORs the chosen ones into
    /// RatingFactor.
    /// </summary>
    public List<LocalizationCsatSurveyFactorOption> FactorOptions { get; private set; } =
    [
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.ConfidenceInQuality, Label = Resources.LocalizationCsatRatingConfidence },
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.LocaleSpecificCustomization, Label = Resources.LocalizationCsatRatingLocaleCustomization },
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.MediaTranslations, Label = Resources.LocalizationCsatRatingMediaTranslations },
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.Performance, Label = Resources.LocalizationCsatRatingPerformance },
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.Integrations, Label = Resources.LocalizationCsatRatingThirdParty },
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.TranslationAccuracy, Label = Resources.LocalizationCsatRatingTranslationAccuracy },
        new LocalizationCsatSurveyFactorOption{ Factor = LocalizationCsatRatingFactor.Other, Label = Resources.LocalizationCsatRatingOther },
    ];

    public LocalizationCsatRatingFactor RatingFactor
    {
        get => _ratingFactor;
        set
        {
            if (_ratingFactor == value)
                return;

            _ratingFactor = value;
            // ShowOtherRatingFactor depends on the Other flag, so it is re-raised on every change.
            NotifyPropertiesChanged(nameof(RatingFactor), nameof(ShowOtherRatingFactor), nameof(SurveyComplete));
        }
    }

    public string SatisfactionReasoning
    {
        get => satisfactionReasoning;
        set
        {
            if (satisfactionReasoning == value)
                return;

            satisfactionReasoning = value;
            NotifyPropertiesChanged(nameof(SatisfactionReasoning), nameof(SurveyComplete));
        }
    }

    public string OtherRatingFactorReasoning
    {
        get => otherRatingFactorReasoning;
        set
        {
            if (otherRatingFactorReasoning == value)
                return;

            otherRatingFactorReasoning = value;
            NotifyPropertiesChanged(nameof(OtherRatingFactorReasoning), nameof(SurveyComplete));
        }
    }

    public bool SurveySubmitted
    {
        get => surveySubmitted;
        set
        {
            if (surveySubmitted == value) 
                return;

            surveySubmitted = value;
            // Submitting hides the survey, disables feedback and can bring up the close button.
            NotifyPropertiesChanged(nameof(SurveySubmitted), nameof(ShowSurvey), nameof(CanSendFeedback), nameof(ShowCloseButton));
        }
    }

    public bool CanSendFeedback => !SurveySubmitted && ShowSurvey;

    public bool IsFeedbackProvided => Rating != LocalizationCsatRating.None;

    public bool IsLinkCopied
    {
        get => isLinkCopied;
        set
        {
            if (isLinkCopied == value)
                return;

            isLinkCopied = value;
            NotifyPropertiesChanged(nameof(ShareIconType), nameof(ShareTooltip), nameof(ShowShareTooltip));

            // A new copy restarts the three-second wait instead of keeping the earlier deadline.
            copyLinkTimer?.Stop();
            if (value)
                DelayResetOfLinkCopied();
        }
    }

    /// <summary>
    /// Created on first use and kept for the life of this view model.
    /// </summary>
    private LocalizationCsatFrequency CsatFrequency => csatFrequency ??= new LocalizationCsatFrequency();

    /// <summary>
    /// The frequency tracker is asked on every read, after the cheaper publish checks.
    /// </summary>
    public bool ShowSurvey => !PublishArgs.IsReviewPublish 
                              && PublishArgs.Languages.Count > 1 
                              && CsatFrequency.CanShowSurvey() 
                              && !SurveySubmitted;

    /// <summary>
    /// Factors are asked for only after a rating below satisfied, such as Neutral or Dissatisfied.
    /// </summary>
    public bool ShowSurveyFactors => Rating switch
    {
        LocalizationCsatRating.None => false,
        LocalizationCsatRating.VerySatisfied => false,
        LocalizationCsatRating.Satisfied => false,
        _ => true
    };

    public bool ShowOtherRatingFactor => RatingFactor.HasFlag(LocalizationCsatRatingFactor.Other);

    public bool ShowSatisfactionReasoning => Rating switch
    {
        LocalizationCsatRating.Satisfied => true,
        LocalizationCsatRating.VerySatisfied => true,
        _ => false
    };

    public bool SurveyComplete => CanSubmitSurvey();

    public LocalizationCsatSurveyViewModel(IPublishTargets targets, PublishArgs args)
    {
        PublishArgs = args;
        publishTargets = targets;
    }

    private static bool IsSatisfiedRating(LocalizationCsatRating rating) => rating switch
    {
        LocalizationCsatRating.Satisfied => true,
        LocalizationCsatRating.VerySatisfied => true,
        _ => false
    };

    /// <summary>
    /// Only a chosen rating is required; factors and reasons do not affect completeness.
    /// </summary>
    public bool CanSubmitSurvey()
    {
        if (Rating == LocalizationCsatRating.None)
            return false;

        return true;
    }

    public void SkipSurveyIfNotSubmitted()
    {
        // A skip is recorded only when the survey was actually offered and not sent.
        if (ShowSurvey && !SurveySubmitted)
            CsatFrequency.SurveySkipped();
    }
    
    public void Share(IFilePublishAction action)
    {
        // The event names the concrete action type, and the action receives every published file.
        Zaldaren.Instances.Analytics.Track("post-publish-action-executed", new Dictionary<string, object> { { "post-publish-action", action.GetType().Name } });
        action.Execute(Files);
    }

    public void View()
    {
        Zaldaren.Instances.Analytics.Track("post-publish-action-executed", new Dictionary<string, object> { { "post-publish-action", "View" } });
        // Views all published files with no language selected.
        publishTargets.View(Files, null);
    }

    /// <summary>
    /// Picks the files to open in three steps. First it takes files under OutputFolder/&lt;language
    /// name&gt;/, then files whose name without extension ends in _&lt;language name&gt;, then all
    /// files. For example, with language name fr, out/fr/index.html matches the first rule and
    /// out/story_fr.html the second; matching ignores case.
    /// </summary>
    public void ViewLanguage(ILanguage language)
    {
        Zaldaren.Instances.Analytics.Track("post-publish-action-executed", new Dictionary<string, object> { { "post-publish-action", "View" } });
        var projectOutputFolderPath = PublishArgs.OutputFolder;
        // The trailing separator keeps the fr folder from also matching a sibling such as fr-CA.
        var languageFolder = Path.Combine(projectOutputFolderPath, language.Name) + Path.DirectorySeparatorChar;
        var filesToView = Files.Where(file => file.StartsWith(languageFolder, StringComparison.OrdinalIgnoreCase)).ToList();
        if (!filesToView.Any())
            filesToView = Files.Where(file => Path.GetFileNameWithoutExtension(file).EndsWith("_" + language.Name, StringComparison.OrdinalIgnoreCase)).ToList();
        if (!filesToView.Any())
            filesToView = Files.ToList();
        publishTargets.View([.. filesToView], language);
    }

    public void CopyLink()
    {
        // The single share button copies the link for the invariant language.
        IsLinkCopied = CopyLinkForLanguage(Language.Invariant);
    }

    public bool CopyLinkForLanguage(ILanguage language)
    {
        // Clears every row's copied state first, so afterwards only the row whose command
        // succeeded shows the check.
        foreach (var languageModel in LanguageViewModels)
            languageModel.IsLinkCopied = false;

        // Only the first multi-language action is used; with none, nothing runs and false is
        // returned.
        var action = ShareActions.OfType<IMultiLanguagePublishAction>().FirstOrDefault();
        if (action != null)
            Zaldaren.Instances.Analytics.Track("post-publish-action-executed", new Dictionary<string, object> { { "post-publish-action", action.GetType().Name } });
        action?.Execute(language);
        return action != null;
    }

    private void DelayResetOfLinkCopied()
    {
        // Created once and reused; Tick stops it, so each Start clears the copied state a single
        // time.
        if (copyLinkTimer == null)
        {
            copyLinkTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(CopyLinkInterval),
            };

            copyLinkTimer.Tick += (_, _) =>
            {
                copyLinkTimer.Stop();
                IsLinkCopied = false;
            };
        }

        copyLinkTimer.Start();
    }

    public void LearnMore()
    {
        Zaldaren.Instances.InProductContent.OpenHelpLink(InProductContentId.CsatSurveyLearnMore);
    }

    public void SubmitSurvey()
    {
        var analytics = ContainerFactoryBase.Container.Resolve<IStandardAnalytics>();
            
        try
        {
            // An empty id is sent when there is no current project or it is not IIdentifiable.
            var projectId = (ProjectProvider.Current as IIdentifiable)?.Guid.ToString() ?? string.Empty;

            // Lists each set flag other than None by readable name. For example, Performance plus
            // Other gives two names, joined by a comma below.
            var factors = Enum.GetValues<LocalizationCsatRatingFactor>()
                .Where(ratingFactory => ratingFactory != LocalizationCsatRatingFactor.None && RatingFactor.HasFlag(ratingFactory))
                .Select(ratingFactor => ratingFactor.ToHumanReadableString())
                .ToList();

            analytics.Track("Localization Csat Survey Feedback", new Dictionary<string, object>
            {
                { "project_id", projectId },
                { "rating", Rating.ToHumanReadableString() },
                { "factors", string.Join(",", factors) },
                { "factor_reason", ShowSatisfactionReasoning ? SatisfactionReasoning ?? string.Empty : string.Empty },
                { "other_reason", ShowOtherRatingFactor ? OtherRatingFactorReasoning ?? string.Empty : string.Empty }
            });

            // Marked submitted only after tracking succeeds. If anything throws, the survey stays
            // open and the exception goes to the error reporter without waiting.
            SurveySubmitted = true;
            CsatFrequency.SurveySubmitted();
        }
        catch (Exception ex)
        {
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }
    }
}
