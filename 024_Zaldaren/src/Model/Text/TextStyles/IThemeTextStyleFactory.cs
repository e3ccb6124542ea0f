/*
 * Gives a theme's style reference and resolves its style through a supplied ITextStyleFactory.
 */
namespace Zaldaren.Model.Text.TextStyles;

public interface IThemeTextStyleFactory
{
    ITextStyleRef TextStyle { get; }
    ITextStyle GetThemeTextStyle(ITextStyleFactory textStyleFactory);
}
