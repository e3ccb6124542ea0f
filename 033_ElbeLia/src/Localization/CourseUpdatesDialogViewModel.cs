using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace ElbeLia.Localization;

/// <summary>
/// Represents the view model for the course updates dialog, which is the same as the translation settings dialog
/// with a different merge languages tooltip message.
/// </summary>
/// <param name="glossaries">  
/// Glossaries to be displayed in the dialog, that are available in 360 for the user.
/// </param>
/// <param name="settings">
/// The existing translation settings for the course, which is pre-filled in the dialog.
/// Can't be null or empty, as the course
/// has to have previously been translated at least once to be updated.
/// </param>
/// <exception cref="ArgumentException">
/// Thrown when the given settings are null
/// </exception>
public sealed class CourseUpdatesDialogViewModel : TranslationSettingsBaseViewModel
{
    public CourseTranslationSettings ExistingSettings { get; }

    /// <summary>
    /// Warns when glossaries exist but the last translation used none.
    /// </summary>
    public bool ShowWarningBanner => ExistingSettings.GlossaryMeta == null && HasGlossaries;

    /// <summary>
    /// Returns all languages selected to be updated
    /// </summary>
    public override ICollection<string> LanguagesToBoldInTooltip =>
        ExistingSettings?.Targets?.Select(target => target.Language.Name).ToHashSet() ?? [];

    public override string NoGlossariesMessage => Features.LocalizationPlg.IsAvailable()
        ? ElbeLia.Properties.Resources.PlgCourseUpdatesNoGlossariesMessage
        : ElbeLia.Properties.Resources.StyledSubscriptionHasNoGlossariesMessage;

    /// <summary>
    /// Nova credit users never see the deleted-glossary message.
    /// </summary>
    public override bool ShowPreviousGlossaryWasDeletedMessage =>
        !IsNovaCreditUser && PreviousGlossaryWasDeleted;

    public CourseUpdatesDialogViewModel(IEnumerable<TranslationGlossary> glossaries, CourseTranslationSettings settings)
        : base(glossaries, settings?.GlossaryMeta)
    {
        // Null settings throw ArgumentException, though the base constructor has already run with
        // a null glossary.
        ExistingSettings = settings ?? throw new ArgumentException(nameof(settings));
    }
}
