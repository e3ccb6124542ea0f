/*
 * Holds string constants that name the shared voice filter keys. Category matches the key used in
 * the SharedVoiceCategory fragments, and NoticePeriod names a minimum number of days.
 */
namespace Zaldaren.ThreeSixty.Model;

public static class SharedVoiceFilterNames
{
    public const string Gender = "gender";

    public const string Age = "age";

    public const string Category = "category";

    public const string UseCase = "use_cases";

    public const string Language = "language";

    public const string Accent = "accent";

    public const string NoticePeriod = "min_notice_period_days";
}
