/*
 * Builds the top-level JSON of the publish languages: a default code plus one entry per language,
 * each holding only a "title" string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.Player
{
    public sealed class LocalizedLanguages
    {
        [JsonProperty(PropertyName = "defaultLangCode")]
        public string DefaultLanguageCode { get; set; } = string.Empty;

        [JsonProperty(PropertyName = "languages")]
        public 
            List<LocalizedLanguage> Languages { get; set; } = new List<LocalizedLanguage>();

        public LocalizedLanguages(IPlayerService service, IPlayerData playerData)
        {
            // The default code is the name of the publish settings' current language.
            DefaultLanguageCode = service.PublishSettings.Language.Name;

            foreach (var language in service.PublishSettings.Languages)
            {
                // Each language's title text comes from the player data for that language.
                Languages.Add(new LocalizedLanguage(language.Name, new LocalizedLanguageString("title", playerData.GetTitleForLanguage(language, true))));
            }
        }
    }
}
