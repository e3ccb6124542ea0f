/*
 * Lists the notice period filter steps for shared voices, numbered explicitly from zero to five.
 */
namespace Zaldaren.ThreeSixty.Model;

public enum SharedVoiceNoticePeriod
{
    All = 0,
    ThirtyDays = 1,
    NinetyDays = 2,
    OneYear = 3,
    TwoYears = 4,
    Infinity = 5,
}
