/*
 * Turns built-in variable names such as "Project.SlideNumber" and project-defined variable names
 * into the text to show on a given slide. It also reports validation flags for each value, builds
 * tooltips, and says whether a variable's value is read-only. Each lookup first maps the requested
 * name to its stored casing through the current project's variable list. A switch then picks the
 * value from the slide's numbering data, the project totals, a context-dependent placeholder or
 * the variable's own value. GetToolTip calls GetReplacementValue again to learn the flags, and
 * uses them to choose between the normal description and a warning. Every member reads
 * StoryFile.CurrentProject at call time, so results follow whichever project is current.
 */
using Zaldaren.Configuration;
using ElbeLia.SlideNumbers;

// ReSharper disable once CheckNamespace
namespace ElbeLia;

/// <summary>
/// Provides all the global variables used when replacing variables on the users slides
/// </summary>
internal sealed class VariableProviderService : Zaldaren.Design.Triggers.IVariableProviderService
{
    #region Privates

    /// <summary>
    /// Title text used when a slide or menu title is empty; it is taken from the resources once,
    /// when the type is first used.
    /// </summary>
    private static readonly string UnknownTitlePlaceholder = Properties.CaptureResources.Resources.Space_Title_Space;

    /// <summary>
    /// The two "invalid context" placeholders replace count and percent values on masters, layouts
    /// and question-bank slides. The two "unknown" placeholders below are the fallback on ordinary
    /// slides, where a missing value reads as zero.
    /// </summary>
    private const string InvalidContextCountPlaceholder = " # ";
    private const string InvalidContextPercentPlaceholder = " % ";
    private const string UnknownCountPlaceholder = "0";
    private const string UnknownPercentPlaceholder = "0%";

    /// <summary>
    /// An expression-bodied property, so each access re-reads the current project's provider rather
    /// than keeping one from an earlier project.
    /// </summary>
    static SlideNumberProvider SlideNumberProvider => StoryFile.CurrentProject.SlideNumberProvider;

    #endregion

    #region IVariableProviderService Members

    /// <summary>
    /// Gets the value of the passed local variable used when replacing variables on the users slides
    /// </summary>
    public (string value, Zaldaren.Design.Triggers.VariableReplacementValidation validation) GetReplacementValue(string variableName, Zaldaren.Design.ISlideBase slide)
    {
        // Alias of the parameter that the local functions below capture when deciding which
        // placeholder fits the slide's context.
        Zaldaren.Design.ISlideBase validSlide = slide;
        // Fetched once before the switch even though some cases never use it. Those cases include
        // the totals, the placeholder-only names and the default branch.
        ISlideNumberingData numberingData = SlideNumberProvider.Get(validSlide);

        // Returns the value when it is non-empty. Otherwise it returns the explicit placeholder,
        // and when that is null it returns the context-dependent count placeholder. For example, a
        // null slide number yields " # " on a layout but "0" on an ordinary slide, while titles
        // always fall back to the title placeholder whatever the context.
        string GetReplacementValue(string replacementValue, string invalidContextPlaceholder = null)
        {
            return !string.IsNullOrEmpty(replacementValue)
                ? replacementValue
                : invalidContextPlaceholder ?? GetInvalidContextPlaceholder(UnknownCountPlaceholder, InvalidContextCountPlaceholder);
        }

        // The checks run in order: master slide, then layout, then a slide whose scene is a
        // question bank. A null slide fails all three, because `is` is false on null and the `?.`
        // chain yields null, so it gets the ordinary-slide placeholder.
        string GetInvalidContextPlaceholder(string slidePlaceholder, string invalidContextPlaceholder)
        {
            if (validSlide is Zaldaren.Design.IMasterSlide)
            {
                return invalidContextPlaceholder;
            }

            if (validSlide is Zaldaren.Design.ILayout)
            {
                return invalidContextPlaceholder;
            }

            if (validSlide?.Slides?.Scene is Quiz.IQuestionBankScene)
            {
                return invalidContextPlaceholder;
            }

            return slidePlaceholder;
        }

        // Starts from Valid and ORs in one flag per failed check. For example,
        // Validate(menuVariable: true, projectVariable: true) on a slide that is neither in the
        // menu nor included returns NotInMenu | NotIncluded. Checks the caller does not request
        // are skipped, whatever the slide's state.
        Zaldaren.Design.Triggers.VariableReplacementValidation Validate(bool menuVariable = false, bool projectVariable = false)
        {
            var validation = Zaldaren.Design.Triggers.VariableReplacementValidation.Valid;
            if (menuVariable && !numberingData.SlideIsInMenu)
            {
                validation |= Zaldaren.Design.Triggers.VariableReplacementValidation.NotInMenu;
            }
            if (projectVariable && !numberingData.SlideIsIncluded)
            {
                validation |= Zaldaren.Design.Triggers.VariableReplacementValidation.NotIncluded;
            }
            return validation;
        }

        (string replacementValue, Zaldaren.Design.Triggers.VariableReplacementValidation variableValidation) PopulateAndReturnStoryVariable(string varName)
        {
            // A name with no matching project variable comes back wrapped in percent signs with
            // NotIncluded; for example, "Foo" becomes "%Foo%". A matching variable gives its
            // value, or its name when the value is empty, and is Valid.
            string replaceWith = VariableDefaultValue(varName);
            return replaceWith != null
                ? (replaceWith, Zaldaren.Design.Triggers.VariableReplacementValidation.Valid)
                : ($"%{varName}%", Zaldaren.Design.Triggers.VariableReplacementValidation.NotIncluded);
        }

        // When no project variable matches, this is an empty string, which matches no case label.
        // The default branch then runs with the caller's original name.
        var match = GetValidVariableName(variableName);

        switch (match)
        {
            case "Project.SlideNumber":
                // Slide number cases request the project check, so a slide left out of counts is
                // flagged NotIncluded while its number is still shown.
                return (GetReplacementValue(numberingData.ProjectSlideNumber?.ToString()), Validate(projectVariable: true));
            case "Project.SceneNumber":
                return (GetReplacementValue(numberingData.ProjectSceneNumber?.ToString()), Validate());
            case "Project.SlideTitle":
                return (GetReplacementValue(numberingData.ProjectSlideTitle, invalidContextPlaceholder: UnknownTitlePlaceholder), Validate());
            case "Project.SlideReference":
                return (GetReplacementValue(numberingData.ProjectSlideReference), Validate());
            case "Project.TotalSlides":
                // ProjectTotals is a five-element tuple: this case takes the first element, the
                // scene total takes the third, menu sections the fourth and menu slides the fifth.
                var (projTotalSlides, _, _, _, _) = SlideNumberProvider.ProjectTotals;
                return (GetReplacementValue(projTotalSlides.ToString()), Validate());
            case "Project.TotalScenes":
                var (_, _, projTotalScenes, _, _) = SlideNumberProvider.ProjectTotals;
                return (GetReplacementValue(projTotalScenes.ToString()), Validate());
            case "Scene.SlideNumber":
                return (GetReplacementValue(numberingData.ProjectSceneSlideNumber?.ToString()), Validate(projectVariable: true));
            case "Scene.TotalSlides":
                return (GetReplacementValue(numberingData.ProjectSceneTotalSlides?.ToString()), Validate());
            case "Menu.SlideNumber":
                // Menu slide number is checked against both the menu and the project counts, so it
                // can carry both flags at once.
                return (GetReplacementValue(numberingData.MenuSlideNumber?.ToString()), Validate(menuVariable: true, projectVariable: true));
            case "Menu.SlideTitle":
                // Menu title and reference look the numbering data up again for the original slide
                // parameter, and an empty title falls back to the title placeholder.
                return (GetReplacementValue(SlideNumberProvider.Get(slide).MenuSlideTitle, invalidContextPlaceholder: UnknownTitlePlaceholder), Validate(menuVariable: true));
            case "Menu.SlideReference":
                return (GetReplacementValue(SlideNumberProvider.Get(slide).MenuSlideReference), Validate(menuVariable: true));
            case "Menu.TotalSlides":
                var (_, _, _, _, totalMenuSlides) = SlideNumberProvider.ProjectTotals;
                return (GetReplacementValue(totalMenuSlides.ToString()), Validate());
            case "Menu.SectionNumber":
                return (GetReplacementValue(SlideNumberProvider.Get(slide).MenuSectionNumber?.ToString()), Validate(menuVariable: true));
            case "Menu.TotalSections":
                var (_, _, _, totalMenuSections, _) = SlideNumberProvider.ProjectTotals;
                return (GetReplacementValue(totalMenuSections.ToString()), Validate());
            case "MenuSection.SlideNumber":
                return (GetReplacementValue(SlideNumberProvider.Get(slide).MenuSlideNumberInSection?.ToString()), Validate(menuVariable: true, projectVariable: true));
            case "MenuSection.TotalSlides":
                return (GetReplacementValue(SlideNumberProvider.Get(slide).MenuSectionTotalSlides?.ToString()), Validate(menuVariable: true));

            // Viewed and progress values are never read from the numbering data; only a
            // placeholder is returned. That is "0" or "0%" on an ordinary slide and " # " or " % "
            // on masters, layouts and question-bank slides. The section variants still report
            // NotInMenu.
            case "MenuSection.SlidesViewed":
                return (GetInvalidContextPlaceholder(UnknownCountPlaceholder, InvalidContextCountPlaceholder), Validate(menuVariable: true));
            case "MenuSection.Progress":
                return (GetInvalidContextPlaceholder(UnknownPercentPlaceholder, InvalidContextPercentPlaceholder), Validate(menuVariable: true));

            // Same placeholders as above, but without any validation flags.
            case "Menu.SectionsViewed":
            case "Scene.SlidesViewed":
            case "Menu.SlidesViewed":
            case "Project.SlidesViewed":
            case "Project.ScenesViewed":
                return (GetInvalidContextPlaceholder(UnknownCountPlaceholder, InvalidContextCountPlaceholder), Validate());

            case "Menu.Progress":
            case "Scene.Progress":
            case "Project.Progress":
                return (GetInvalidContextPlaceholder(UnknownPercentPlaceholder, InvalidContextPercentPlaceholder), Validate());

            // Elapsed-time names skip Validate and are always reported Valid, with the count
            // placeholder as their text.
            case "Slide.ElapsedTime":
                return (GetInvalidContextPlaceholder(UnknownCountPlaceholder, InvalidContextCountPlaceholder), Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);
            case "Scene.ElapsedTime":
                return (GetInvalidContextPlaceholder(UnknownCountPlaceholder, InvalidContextCountPlaceholder), Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);
            case "Project.ElapsedTime":
                return (GetInvalidContextPlaceholder(UnknownCountPlaceholder, InvalidContextCountPlaceholder), Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);

            case "Project.ActivityId":
                // Fallback is the variable's stored value, or its name when the value is empty.
                // When no variable matches, that fallback is null and GetReplacementValue uses the
                // count placeholder instead. The lookup uses the name as passed in, not the
                // case-corrected match.
                return (GetReplacementValue(numberingData.ProjectActivityId, invalidContextPlaceholder: VariableDefaultValue(variableName)), Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);
            case "Slide.Id":
                return (GetReplacementValue(numberingData.SlideId, invalidContextPlaceholder: VariableDefaultValue(variableName)), Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);
            case "Player.LanguageCode":
                // Not passed through GetReplacementValue, so when localization is unavailable the
                // caller receives a null value with Valid.
                return (Features.Localization.IsAvailable() ? Zaldaren.Design.ProjectProvider.Current.Languages.DisplayLanguage.Name : null, Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);
            case "Player.LanguageIsRightToLeft":
                // Boolean.ToString yields "True" or "False".
                return (Features.Localization.IsAvailable() ? Zaldaren.Design.ProjectProvider.Current.Languages.DisplayLanguage.IsRightToLeft.ToString() : null, Zaldaren.Design.Triggers.VariableReplacementValidation.Valid);

            default:
                // Handles user variables, names without a case above, and names that did not
                // resolve to a project variable.
                return PopulateAndReturnStoryVariable(variableName);
        }
    }

    /// <summary>
    /// Returns null when the project has no such variable. Otherwise it returns the variable's
    /// value, or the variable name itself when the value is null or empty, so a found variable
    /// never yields null.
    /// </summary>
    static string VariableDefaultValue(string variableName)
    {
        var variable = StoryFile.CurrentProject.Variables.GetVariableByName(variableName);

        if (variable == null)
        {
            return null;
        }

        var variableValue = variable.Value;
        return string.IsNullOrEmpty(variableValue)
            ? variableName
            : variableValue;
    }

    /// <summary>
    /// Gets a customized tooltip for one of the system variables or for a project variable
    /// </summary>
    public string GetToolTip(string variableName, Zaldaren.Design.ISlideBase slide)
    {
        // Recomputes the validation by calling the public GetReplacementValue for the same name
        // and slide. The description is then overridden by priority: the combined warning when
        // both flags are set, then the menu warning, then the counts warning.
        string FormatToolTip(string toolTipTitle, string toolTipDescription)
        {
            var toolTipDescriptionResult = toolTipDescription;
            var validation = GetReplacementValue(variableName, slide).validation;
            if (validation.HasFlag(Zaldaren.Design.Triggers.VariableReplacementValidation.NotInMenu)
                && validation.HasFlag(Zaldaren.Design.Triggers.VariableReplacementValidation.NotIncluded))
            {
                toolTipDescriptionResult = Properties.CaptureResources.Resources.SlideNotIncludedOrInMenuToolTipDescription;
            }
            else if (validation.HasFlag(Zaldaren.Design.Triggers.VariableReplacementValidation.NotInMenu))
            {
                toolTipDescriptionResult = Properties.CaptureResources.Resources.SlideNotInMenuToolTipDescription;
            }
            else if (validation.HasFlag(Zaldaren.Design.Triggers.VariableReplacementValidation.NotIncluded))
            {
                toolTipDescriptionResult = Properties.CaptureResources.Resources.SlideNotIncludeInCountsToolTipDescription;
            }

            // Title and description are joined with a single "|" into one string.
            return toolTipTitle + "|" + toolTipDescriptionResult;
        }

        // Same case normalization as in GetReplacementValue: an unknown name becomes empty and
        // reaches the default branch.
        var match = GetValidVariableName(variableName);

        switch (match)
        {
            case "Menu.SlideNumber":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSlideNumberToolTipTitle, Properties.CaptureResources.Resources.MenuSlideNumberToolTipDescription);
            case "Menu.SlideTitle":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSlideTitleToolTipTitle, Properties.CaptureResources.Resources.MenuSlideTitleToolTipDescription);
            case "Menu.SlideReference":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSlideReferenceToolTipTitle, Properties.CaptureResources.Resources.MenuSlideReferenceToolTipDescription);
            case "Menu.SlidesViewed":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSlidesViewedToolTipTitle, Properties.CaptureResources.Resources.MenuSlidesViewedToolTipDescription);
            case "Menu.TotalSlides":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuTotalSlidesToolTipTitle, Properties.CaptureResources.Resources.MenuTotalSlidesToolTipDescription);
            case "Menu.Progress":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuProgressToolTipTitle, Properties.CaptureResources.Resources.MenuProgressToolTipDescription);
            case "Menu.SectionNumber":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSectionNumberToolTipTitle, Properties.CaptureResources.Resources.MenuSectionNumberToolTipDescription);
            case "Menu.SectionsViewed":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSectionsViewedToolTipTitle, Properties.CaptureResources.Resources.MenuSectionsViewedToolTipDescription);
            case "Menu.TotalSections":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuTotalSectionsToolTipTitle, Properties.CaptureResources.Resources.MenuTotalSectionsToolTipDescription);
            case "MenuSection.SlideNumber":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSectionSlideNumberToolTipTitle, Properties.CaptureResources.Resources.MenuSectionSlideNumberToolTipDescription);
            case "MenuSection.SlidesViewed":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSectionSlidesViewedToolTipTitle, Properties.CaptureResources.Resources.MenuSectionSlidesViewedToolTipDescription);
            case "MenuSection.TotalSlides":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSectionTotalSlidesToolTipTitle, Properties.CaptureResources.Resources.MenuSectionTotalSlidesToolTipDescription);
            case "MenuSection.Progress":
                return FormatToolTip(Properties.CaptureResources.Resources.MenuSectionProgressToolTipTitle, Properties.CaptureResources.Resources.MenuSectionProgressToolTipDescription);
            case "Project.SlideNumber":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectSlideNumberToolTipTitle, Properties.CaptureResources.Resources.ProjectSlideNumberToolTipDescription);
            case "Project.SceneNumber":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectSceneNumberToolTipTitle, Properties.CaptureResources.Resources.ProjectSceneNumberToolTipDescription);
            case "Project.SlideTitle":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectSlideTitleToolTipTitle, Properties.CaptureResources.Resources.ProjectSlideTitleToolTipDescription);
            case "Project.SlideReference":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectSlideReferenceToolTipTitle, Properties.CaptureResources.Resources.ProjectSlideReferenceToolTipDescription);
            case "Project.SlidesViewed":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectSlidesViewedToolTipTitle, Properties.CaptureResources.Resources.ProjectSlidesViewedToolTipDescription);
            case "Project.ScenesViewed":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectScenesViewedToolTipTitle, Properties.CaptureResources.Resources.ProjectScenesViewedToolTipDescription);
            case "Project.TotalSlides":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectTotalSlidesToolTipTitle, Properties.CaptureResources.Resources.ProjectTotalSlidesToolTipDescription);
            case "Project.TotalScenes":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectTotalScenesToolTipTitle, Properties.CaptureResources.Resources.ProjectTotalScenesToolTipDescription);
            case "Project.Progress":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectProgressToolTipTitle, Properties.CaptureResources.Resources.ProjectProgressToolTipDescription);
            case "Scene.SlideNumber":
                return FormatToolTip(Properties.CaptureResources.Resources.SceneSlideNumberToolTipTitle, Properties.CaptureResources.Resources.SceneSlideNumberToolTipDescription);
            case "Scene.SlidesViewed":
                return FormatToolTip(Properties.CaptureResources.Resources.SceneSlidesViewedToolTipTitle, Properties.CaptureResources.Resources.SceneSlidesViewedToolTipDescription);
            case "Scene.TotalSlides":
                return FormatToolTip(Properties.CaptureResources.Resources.SceneTotalSlidesToolTipTitle, Properties.CaptureResources.Resources.SceneTotalSlidesToolTipDescription);
            case "Scene.Progress":
                return FormatToolTip(Properties.CaptureResources.Resources.SceneProgressToolTipTitle, Properties.CaptureResources.Resources.SceneProgressToolTipDescription);
            // Player.* names and Question.Correct have no case in GetReplacementValue. Their
            // validation therefore comes from its default branch: Valid when the variable is
            // found, NotIncluded otherwise.
            case "Player.AccessibleText":
                return FormatToolTip(Properties.CaptureResources.Resources.AccessibleTextToolTipTitle, Properties.CaptureResources.Resources.AccessibleTextTooltipDescription);
            case "Player.DisplayCaptions":
                return FormatToolTip(Properties.CaptureResources.Resources.ClosedCaptionsToolTipTitle, Properties.CaptureResources.Resources.ClosedCaptionsTooltipDescription);
            case "Player.ZoomToFit":
                return FormatToolTip(Properties.CaptureResources.Resources.ZoomToFitToolTipTitle, Properties.CaptureResources.Resources.ZoomToFitTooltipDescription);
            case "Slide.ElapsedTime":
                return FormatToolTip(Properties.CaptureResources.Resources.SlideElapsedTimeToolTipTitle, Properties.CaptureResources.Resources.SlideElapsedTimeTooltipDescription);
            case "Scene.ElapsedTime":
                return FormatToolTip(Properties.CaptureResources.Resources.SceneElapsedTimeToolTipTitle, Properties.CaptureResources.Resources.SceneElapsedTimeTooltipDescription);
            case "Project.ElapsedTime":
                return FormatToolTip(Properties.CaptureResources.Resources.ProjectElapsedTimeToolTipTitle, Properties.CaptureResources.Resources.ProjectElapsedTimeTooltipDescription);
            case "Project.ActivityId":
                return FormatToolTip(Properties.CaptureResources.Resources.ActivityIdToolTipTitle, Properties.CaptureResources.Resources.ActivityIdTooltipDescription);
            case "Slide.Id":
                return FormatToolTip(Properties.CaptureResources.Resources.SlideIdToolTipTitle, Properties.CaptureResources.Resources.SlideIdTooltipDescription);
            case "Question.Correct":
                return FormatToolTip(Properties.CaptureResources.Resources.QuestionCorrectToolTipTitle, Properties.CaptureResources.Resources.QuestionCorrectTooltipDescription);
            case "Player.LanguageCode":
                return FormatToolTip(Properties.CaptureResources.Resources.LanguageCodeTooltipTitle, Properties.CaptureResources.Resources.LanguageCodeTooltipDescription);
            default:
                // Default branch covers project variables and any name without a case above,
                // including Player.LanguageIsRightToLeft.
                var variable = StoryFile.CurrentProject.Variables.GetVariableByName(variableName);

                if (variable == null)
                {
                    // A missing variable returns the formatted message alone, with no "|"
                    // separator and no validation check.
                    return string.Format(Properties.CaptureResources.Resources.MissingVariableTooltip, variableName);
                }

                // Variables of type Property get the quiz description; every other type gets the
                // project-variable description.
                var defaultToolTipDescription = variable.VariableType == Zaldaren.Enums.VariableType.Property
                    ? Properties.CaptureResources.Resources.QuizVariableToolTipDescription
                    : Properties.CaptureResources.Resources.ProjectVariableTooltipDescription;

                // The title is the name as passed in, not its case-corrected form.
                return FormatToolTip(variableName, defaultToolTipDescription);
        }
    }

    /// <summary>
    /// Get the variable name with correct case or an empty string if not found.
    /// </summary>
    /// <param name="variableNameAnyCase">Variable to find in any case.</param>
    /// <returns>Variable with valid case.</returns>
    string GetValidVariableName(string variableNameAnyCase)
    {
        // On success FindByName writes the stored casing back through the ref parameter, and that
        // overwritten argument is what gets returned. For example, "project.slidenumber" comes
        // back as "Project.SlideNumber" when the project stores that form.
        if (!StoryFile.CurrentProject.Variables.FindByName(variableNameAnyCase, ref variableNameAnyCase))
        {
            return string.Empty;
        }

        return variableNameAnyCase;
    }

    /// <summary>
    /// A variable counts as read-only if any of three checks holds: its Guid is in
    /// SlideNumberVariables, its type is Property, or Variables.IsVariableReadOnly reports it. The
    /// checks short-circuit in that order.
    /// </summary>
    public bool IsValueReadonly(Zaldaren.Design.Triggers.IVariable variable) => SlideNumberVariables.Contains(variable.Guid) || variable.VariableType == Zaldaren.Enums.VariableType.Property || Zaldaren.Design.Triggers.Variables.IsVariableReadOnly(variable.Guid);

    #endregion
}
