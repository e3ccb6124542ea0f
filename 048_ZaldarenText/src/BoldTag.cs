/*
 * Defines a tag whose markers are <b> and </b>, with Index 20.
 */
namespace Zaldaren.Text
{
    public sealed class BoldTag : Tag
    {
        public BoldTag()
            : base("<b>", "</b>")
        {
            this.Index = 20;
        }
    }
}
