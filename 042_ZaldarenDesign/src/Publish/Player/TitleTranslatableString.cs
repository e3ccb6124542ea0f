/*
 * A translatable string for a course title that takes its translated text from its parent player
 * data and puts itself in the course group.
 */
namespace Zaldaren.Design.Publish.Player
{
    using System.Collections.Generic;

    using Zaldaren.Globalization;
    using Zaldaren.Globalization.HumanTranslationReview;
    using Zaldaren.Translation;

    public class TitleTranslatableString : TranslatableString
    {
        public TitleTranslatableString(
            object parent,
            string parentId,
            string propertyName,
            string text,
            string parentDesc,
            string desc,
            bool useEditor = false,
            TranslationsPath path = null,
            TranslationMetaData metaData = null)
            : base(parent, parentId, propertyName, text, parentDesc, desc, useEditor, path, metaData)
        {
        }

        /// <summary>
        /// Returns null when the language is null or the parent is not a PlayerData. Otherwise it
        /// asks the parent for its title in that language, passing true.
        /// </summary>
        public override string GetLocalizedTextForLanguage(ILanguage language)
        {
            if (language == null)
            {
                return null;
            }

            return (this.Parent as PlayerData)?.GetTitleForLanguage(language, true);
        }

        /// <summary>
        /// A new one-item list is built on every get.
        /// </summary>
        public override IEnumerable<string> GroupIds
        {
            get
            {
                return new List<string>()
                {
                    "course"
                };
            }
        }
    }
}
