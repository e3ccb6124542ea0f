/*
 * String resource keys. Each value equals its name, except DuplicateCondition, whose value
 * contains a space.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal static class ResourceKeys
    {

        public const string Trash = "Trash";
        public const string BrowserOptions = "BrowserOptions";
        public const string VerifyLink = "VerifyLink";
        public const string DuplicateCondition = "Duplicate Condition";
    }
}
