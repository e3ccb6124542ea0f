/*
 * Captures the publish title and, when localization is available, each translated language's
 * player title so Restore can write them back later. The constructor takes the snapshot at once,
 * and calling Save again replaces it.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Implementation of <see cref="IPublishRestorePoint"/> for publish
    /// </summary>
    public sealed class PublishRestorePoint : IPublishRestorePoint
    {
        private readonly IPublishTargets publishTargets;
        private readonly IPlayerData playerData;
        private string title;
        private Dictionary<ILanguage, string> localizedTitles;

        public void Save()
        {
            this.title = this.publishTargets.Title;

            if(Features.Localization.IsAvailable()) {
                ILanguages languages = ProjectProvider.Current.Languages;
                // Only the languages translated at Save time are recorded, and Restore leaves any
                // language added later untouched.
                this.localizedTitles = languages.TranslatedLanguages.ToDictionary(
                    lang => lang, 
                    lang => this.playerData.GetTitleForLanguage(lang, true)
				);
            } else {
                this.localizedTitles = null;
            }
        }

        public void Restore()
        {
            this.publishTargets.Title = this.title;

            // This is null when localization was unavailable at the last Save, in which case only
            // the main title is restored.
            if (this.localizedTitles is null) return;

            foreach(var kvp in this.localizedTitles) {
                // A saved language title equal to the main title is written back as an empty
                // string. With main title "Welcome", a language that read "Welcome" gets "", while
                // any other saved text is restored as it was.
                this.playerData.SetTitleForLanguage(kvp.Key, this.title == kvp.Value ? string.Empty : kvp.Value, true);
            }
        }

        public PublishRestorePoint(IPublishTargets publishTargets, IPlayerData playerData)
        {
            this.publishTargets = publishTargets;
            this.playerData = playerData;

            this.Save();
        }
    }
}
