/*
 * Tag for a list item, using "<li>" and "</li>" by default; Clone casts the base copy back to this
 * type.
 */
namespace Zaldaren.Text
{
    public class ListItemTag : Tag
    {
        public ListItemTag()
            : this("<li>", "</li>")
        {
        }

        internal ListItemTag(string start, string end)
            : base(start, end)
        {
        }

        internal override Tag Clone()
        {
            return (ListItemTag)base.Clone();
        }
    }
}
