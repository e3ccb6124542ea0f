/*
 * Tag that wraps text in <u> and </u> markers, with Index 15.
 */
namespace Zaldaren.Text
{
    public sealed class UnderlineTag : Tag
    {
        #region public constructors

        public UnderlineTag()
            : base("<u>", "</u>")
        {
            Index = 15;
        }

        #endregion
    }
}
