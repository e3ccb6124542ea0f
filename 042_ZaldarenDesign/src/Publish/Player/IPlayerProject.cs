/*
 * Project facts the player reads: titles, optionally per language, slide size with and without the
 * frame, use of navigation buttons, player languages, the primary language, timer use and
 * review-mode layout slide types.
 */
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Player;
using Zaldaren.Translation;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design.Publish.Player;

public interface IPlayerProject
{
    string GetTitle(bool includeFilename = true);
    string GetTitleForLanguage(ILanguage language, bool includeFilename = true);
    void NotifyTitleChanged();


    Size Size { get; }

    Size SizeWithFrame { get; }

    bool HasSlidesWithNavigationButtons { get; }
    Dictionary<string, LocalizedString> PlayerLanguages { get; }

    ILanguage PrimaryLanguage { get; }
    /// <summary>
    /// Returns a string, not a bool, despite the Has prefix.
    /// </summary>
    string HasPlayerTimer(IPlayerService service, string timerFormat);
    IList<string> GetReviewModeLayoutSlideTypes();
}
