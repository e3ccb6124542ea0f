/*
 * Outline item for template previews. It has fixed text, an expand flag and a group flag, holds
 * its own list of sub-items, and links to nothing. It returns the same text for every language,
 * and sub-items are added only through AddSubItem.
 */
namespace Zaldaren.Design.UI.PlayerTemplate
{
    public sealed class TemplateOutLineItem : global::Zaldaren.Player.IPlayerOutlineItem
    {
        readonly TemplatePlayerOutline subitems = new TemplatePlayerOutline();

        public TemplateOutLineItem(string id, bool expand, string text, bool isGroup)
        {
            Id = id;
            Expand = expand;
            Text = text;
            IsGroup = isGroup;
        }

        public string Id { get; private set; }

        public bool Expand { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Ignores the language and always returns Text.
        /// </summary>
        string global::Zaldaren.Player.IPlayerOutlineItem.TextForLanguage(global::Zaldaren.Translation.ILanguage language)
        {
            return Text;
        }

        public bool IsGroup { get; private set; }

        public void AddSubItem(TemplateOutLineItem value)
        {
            subitems.AddItem(value);
        }

        /// <summary>
        /// Exposes the same outline instance that AddSubItem fills.
        /// </summary>
        global::Zaldaren.Player.IPlayerOutline global::Zaldaren.Player.IPlayerOutlineItem.SubItems => subitems;

        /// <summary>
        /// Always None, so the item never acts as a player link.
        /// </summary>
        public global::Zaldaren.Player.PlayerLinkType PlayerLinkType => global::Zaldaren.Player.PlayerLinkType.None;
    }
}
