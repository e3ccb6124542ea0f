namespace Zaldaren.Text
{
    /// <summary>
    /// Represents an italic tag in text markup.
    /// </summary>
    public sealed class ItalicTag : Tag
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItalicTag"/> class.
        /// </summary>
        public ItalicTag() : base("<i>", "</i>")
        {
            // Sets the Index value used by the Tag base type for italic tags.
            Index = 25;
        }
    }
}
