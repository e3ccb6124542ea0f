/*
 * Document that returns the content and theme style given at construction; both are required to be
 * non-null.
 */
namespace Zaldaren.Text 
{

    /// <summary>
    /// A document with static content and block styles. (Should be immutable.)
    /// </summary>
    public class StaticDocument : DocumentBase
    {
        private readonly IContent content;
        private readonly IDynamicBlockStyle themeStyle;

        public StaticDocument(IContent content, IDynamicBlockStyle themeStyle)
        {
            if (content == null) throw new System.ArgumentNullException(nameof(content));
            if (themeStyle == null) throw new System.ArgumentNullException(nameof(themeStyle));

            this.content = content;
            this.themeStyle = themeStyle;
        }
        public override IContent Content => content;
        public override IDynamicBlockStyle ThemeStyle => themeStyle;
    }
}
