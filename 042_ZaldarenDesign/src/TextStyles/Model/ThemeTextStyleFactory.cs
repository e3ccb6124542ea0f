/*
 * Finds the placeholder behind a text box, exposes its default text style, and wraps the resolved
 * style together with the text box.
 */
#region

using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

#endregion

namespace Zaldaren.Design.TextStyles.Model;

internal sealed class ThemeTextStyleFactory : IThemeTextStyleFactory
{
    private readonly ITextBoxBase textBox;

    public ThemeTextStyleFactory(ITextBoxBase textBox)
    {
        this.textBox = textBox;
    }

    public ITextStyleRef? TextStyle => Placeholder?.DefaultTextStyle;

    /// <summary>
    /// The text box itself is used when it is a placeholder; otherwise its Placeholder property is
    /// used, which may be null.
    /// </summary>
    private IPlaceholder? Placeholder
    {
        get
        {
            if (textBox is IPlaceholder placeholder)
            {
                return placeholder;
            }

            return textBox.Placeholder;
        }
    }

    /// <summary>
    /// Returns null when the factory is null or yields no style for TextStyle.
    /// </summary>
    public ITextStyle? GetThemeTextStyle(ITextStyleFactory? textStyleFactory)
    {
        ITextStyle? textStyle = textStyleFactory?.GetTextStyle(TextStyle);
        if (textStyle != null)
        {
            return new ThemeTextStyle(textStyle, textBox);
        }

        return null;
    }
}
