/*
 * Maps free-form triage mode strings onto the known mode enum, giving canonical names, localized
 * display labels and lowercase analytics values. Input is trimmed and matched case-insensitively.
 * For unparsable input the display and analytics lookups fall back to normal, while TryNormalize
 * reports failure instead.
 */
using ElbeLia.AI.Properties;
using System;

namespace ElbeLia.AI.Chat.Modes;

internal static class TriageModesHelper
{
    public static string NormalMode => "Normal";

    public static bool IsNormal(string mode) =>
        string.Equals(mode?.Trim(), NormalMode, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Example: " media " trims and parses to Media, so canonical becomes "Media"; null, blank or
    /// unknown text returns false with canonical set to null.
    /// </summary>
    public static bool TryNormalize(string mode, out string canonical)
    {
        if (string.IsNullOrWhiteSpace(mode) || !Enum.TryParse(mode.Trim(), ignoreCase: true, out KnownTriageMode parsed))
        {
            canonical = null;
            return false;
        }

        canonical = parsed.ToString();
        return true;
    }

    /// <summary>
    /// There is no null guard here, but Enum.TryParse simply fails on a null string, so null yields
    /// the normal label.
    /// </summary>
    public static string Localize(string mode) =>
        Enum.TryParse(mode?.Trim(), ignoreCase: true, out KnownTriageMode parsed)
            ? Localize(parsed)
            : Resources.ChatModeNormal;

    public static string ToAnalyticsValue(string mode) =>
        Enum.TryParse(mode?.Trim(), ignoreCase: true, out KnownTriageMode parsed)
            ? ToAnalyticsValue(parsed)
            : "normal";

    private static string Localize(KnownTriageMode mode) => mode switch
    {
        KnownTriageMode.Normal => Resources.ChatModeNormal,
        KnownTriageMode.Media => Resources.ChatModeMedia,
        KnownTriageMode.Help => Resources.ChatModeHelp,
        KnownTriageMode.Content => Resources.ChatModeContent,
        KnownTriageMode.QuizAndSummary => Resources.ChatModeQuizAndSummary,
        KnownTriageMode.JavaScript => Resources.ChatModeJavaScript,
        _ => UnexpectedMode(mode, Resources.ChatModeNormal),
    };

    private static string ToAnalyticsValue(KnownTriageMode mode) => mode switch
    {
        KnownTriageMode.Normal => "normal",
        KnownTriageMode.Media => "media",
        KnownTriageMode.Help => "help",
        KnownTriageMode.Content => "content",
        KnownTriageMode.QuizAndSummary => "quiz_and_summary",
        KnownTriageMode.JavaScript => "javascript",
        _ => UnexpectedMode(mode, "normal"),
    };

    /// <summary>
    /// Reached only for enum values that the switch arms do not list. The mode argument is ignored
    /// and the caller's fallback is returned.
    /// </summary>
    private static string UnexpectedMode(KnownTriageMode mode, string fallback)
    {
        return fallback;
    }
}
