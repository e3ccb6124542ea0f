/*
 * Pairs a language's internal name, which goes into trigger conditions, with its native display
 * name, which is used to match what a user calls the language.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class LanguageContextModel
    {
        [Description("Internal language name for Language trigger conditions (languageName). Use this value in conditions, not displayNativeName.")]
        public required string Name { get; init; }

        [Description("Localized display name for resolving user language references.")]
        public required string DisplayNativeName { get; init; }
    }
}
