/*
 * Supplies frame-level player settings: regular and closed-caption font names, color scheme,
 * player type and its serialized form, language code, connectivity checking mode and tutor flag.
 * It also handles text direction and known player strings.
 */
using Zaldaren.Enums;
using Zaldaren.Translation;

namespace Zaldaren.Player;

public interface IPlayerFrameData
{
    string FontName { get; }

    string ClosedCaptionsFontName { get; }

    IPlayerColorScheme ColorScheme { get; }

    /// <summary>
    /// The language argument defaults to null.
    /// </summary>
    bool GetRightToLeft(ILanguage language = null);

    bool LanguageControlsTextDirection { get; }

    void SetTextDirection(PlayerTextDirection value);

    string PlayerType { get; set; }

    string PlayerTypeToSerialize { get; }

    /// <summary>
    /// GetKnownStringForLanguage is the per-language counterpart.
    /// </summary>
    string GetKnownString(KnownPlayerString value);

    string ISO639LanguageCode { get; }

    InternetConnectivityCheckingMode InternetConnectivityCheckingMode { get; set; }

    bool HasTutor { get; set; }

    string GetKnownStringForLanguage(ILanguage language, KnownPlayerString value);
}
