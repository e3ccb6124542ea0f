/*
 * Keeps the display language off the translation targets while the guard lives. On construction
 * and on each display language change, it checks whether the display language is a target and a
 * primary language exists. If so, it commits the pending edit and switches the display to the
 * primary language. Dispose ends the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Translation;

namespace ElbeLia.Localization;

internal sealed class TranslationTargetDisplayGuard : System.IDisposable
{
    private readonly ILanguages languages;
    private readonly IReadOnlyCollection<ILanguage> targets;
    private readonly System.Action commitEdit;
    private System.IDisposable displayLanguageChangesSubscription;

    public TranslationTargetDisplayGuard(
        ILanguages languages,
        IEnumerable<ILanguage> targets,
        System.IObservable<object> displayLanguageChanges,
        System.Action commitEdit)
    {
        this.languages = languages;
        // Copied to a list, so later changes to the caller's sequence do not affect the check.
        this.targets = targets.ToList();
        this.commitEdit = commitEdit;
        // Checked once up front, since the subscription only reacts to later changes.
        ShowSourceIfTargetIsShowing();
        displayLanguageChangesSubscription = displayLanguageChanges.Subscribe(_ => ShowSourceIfTargetIsShowing());
    }

    public void Dispose()
    {
        displayLanguageChangesSubscription?.Dispose();
        displayLanguageChangesSubscription = null;
    }

    private void ShowSourceIfTargetIsShowing()
    {
        var source = languages.PrimaryLanguage;
        if (source is null || !targets.Any(target => Equals(target, languages.DisplayLanguage)))
        {
            return;
        }

        // Runs before the switch, so the edit is committed while the target language is still
        // displayed.
        commitEdit();
        languages.SetDisplayLanguage(
            source,
            DisplayLanguageChangeReason.TranslationLaunch);
    }
}
