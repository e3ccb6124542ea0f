/*
 * List tag whose default markers are a <ul> start tag with the semantic-list class and </ul>. The
 * internal constructor accepts other markers.
 */
using Zaldaren.Text.Xml;

namespace Zaldaren.Text
{
    public class UnorderedListTag : Tag
    {
        #region Construction

        public UnorderedListTag()
            : this("<ul class=\"semantic-list\">", "</ul>")
        {
        }

        internal UnorderedListTag(string start, string end)
            : base(start, end)
        {
        }

        #endregion

        #region Cloning

        internal override Tag Clone()
        {
            return (UnorderedListTag)base.Clone();
        }

        #endregion
    }
}
