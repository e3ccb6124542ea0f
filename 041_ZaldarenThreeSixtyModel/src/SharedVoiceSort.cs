/*
 * Lists the sort orders for shared voices. Each ApiString is a whole sort query fragment, and
 * CreatedDate is zero, which makes it the default.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model;

public enum SharedVoiceSort
{
    [ApiString("sort=created_date")]
    CreatedDate = 0,

    [ApiString("sort=trending")]
    Trending = 1,

    [ApiString("sort=cloned_by_count")]
    ClonedByCount = 2,

    [ApiString("sort=usage_character_count_1y")]
    UsageCharactersCountOneYear = 3,
}
