/*
 * Turns a HintCaptionSetting into a fixed, non-localized hyphenated token. Values other than the
 * three listed give an empty string instead of throwing.
 */
namespace Zaldaren.Enums;

public static class HintCaptionSettingExtensions
{
    public static string AnalyticsString(this HintCaptionSetting hintCaptionSetting)
    {
        return hintCaptionSetting switch
        {
            HintCaptionSetting.None => "do-not-show",
            HintCaptionSetting.OnHover => "when-hovered",
            HintCaptionSetting.AlwaysShow => "always",
            _ => string.Empty,
        };
    }
}
