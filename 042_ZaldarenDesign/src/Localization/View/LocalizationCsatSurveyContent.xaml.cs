/*
 * Code-behind for the localization satisfaction survey. It builds its view model from the active
 * publish target's arguments and passes radio-button and check-box changes into it. Rating factors
 * are flags: checking ORs a factor in, unchecking clears its bits. Submitting calls the view
 * model, then raises SurveySubmitted so the host can react.
 */
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Localization.View;

/// <summary>
/// Interaction logic for LocalizationCsatSurveyContent.xaml
/// </summary>
public partial class LocalizationCsatSurveyContent
{
    public LocalizationCsatSurveyViewModel? ViewModel => DataContext as LocalizationCsatSurveyViewModel;

    public event EventHandler? SurveySubmitted;

    public LocalizationCsatSurveyContent(IPublishTargets targets, PublishArgs args)
    {
        // The view model gets the active target's version of the arguments, not the ones passed
        // in.
        args = targets.ActiveTarget.GetPublishArgs(args);

        InitializeComponent();
        
        DataContext = new LocalizationCsatSurveyViewModel(targets, args);
    }

    /// <summary>
    /// Assumes DataContext is still the survey view model set in the constructor.
    /// </summary>
    public bool ShouldShow => ViewModel!.ShowSurvey;

    private void Satisfaction_OnChecked(object sender, RoutedEventArgs e)
    {
        if (sender is RadioButton { Tag: LocalizationCsatRating rating })
        {
            ViewModel!.Rating = rating;
        }
    }

    private void ContributingFactor_OnChecked(object sender, RoutedEventArgs e)
    {
        if (sender is CheckBox { Tag: LocalizationCsatRatingFactor factor })
        {
            ViewModel!.RatingFactor |= factor;
        }
    }

    private void ContributingFactor_OnUnchecked(object sender, RoutedEventArgs e)
    {
        if (sender is CheckBox { Tag: LocalizationCsatRatingFactor factor })
        {
            ViewModel!.RatingFactor &= ~factor;
        }
    }

    private void SubmitSurvey_OnClick(object sender, RoutedEventArgs e)
    {
        ViewModel!.SubmitSurvey();
        // Raised even when submission failed, because SubmitSurvey catches and reports its own
        // errors.
        SurveySubmitted?.Invoke(this, e);
    }
}
