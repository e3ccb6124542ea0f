/*
 * String constants naming the kinds of UI group: plain, audio and video.
 */
namespace Zaldaren.Globalization.HumanTranslationReview;

public static class TranslationUiGroupType
{
    public const string Group = "group"; 
    public const string AudioGroup = "audioGroup";
    public const string VideoGroup = "videoGroup";
}
