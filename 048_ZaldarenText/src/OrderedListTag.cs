/*
 * Tag for an ol element with the semantic-list class by default, or for any given start and end
 * markup; Clone returns the base copy typed as this class.
 */
namespace Zaldaren.Text
{
    public class OrderedListTag : Tag
    {
        public OrderedListTag()
            : this("<ol class=\"semantic-list\">", "</ol>")
        {
        }

        internal OrderedListTag(string start, string end)
            : base(start, end)
        {
        }

        internal override Tag Clone()
        {
            return (OrderedListTag) base.Clone();
        }
    }
}
