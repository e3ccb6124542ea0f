/*
 * Holds message types; IncludeInSlideCountsUpdated is shared through one static Instance.
 */
using Zaldaren.Design;

namespace ElbeLia.SlideNumbers;

public static class Messages
{
    public sealed class IncludeInSlideCountsUpdated
    {
        public static readonly IncludeInSlideCountsUpdated Instance = new();
    }
}
