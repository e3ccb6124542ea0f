/*
 * Exposes a content object and a theme block style side by side.
 */
namespace Zaldaren.Text {
    public interface IContentHost {
        IContent Content { get; }
        IBlockStyle ThemeStyle { get; }
    }
}
