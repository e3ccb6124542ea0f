/*
 * Holds a title, name, folder and language code for a language, each starting as an empty string.
 */
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player;

public sealed class LmsLanguage
    {
        public string Title { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Folder { get; set; } = string.Empty;
        public string LangCode { get; set; } = string.Empty;
        public LmsLanguage()
        {
        }
    }
