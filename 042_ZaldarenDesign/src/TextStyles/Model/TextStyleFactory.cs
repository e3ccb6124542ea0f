/*
 * Resolves text styles by reference, plus the hyperlink style, from a fixed style collection when
 * it has one. When it has none, it falls back to the current project's styles. A factory built
 * from a slide uses that slide's styles, and the static InitializeInstance registers a factory
 * with no collection, which always uses the project fallback.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;


namespace Zaldaren.Design.TextStyles.Model;

public sealed class TextStyleFactory : ITextStyleFactory
{
    private readonly ITextStyles textStyles;
    private readonly ISlideBase? slideBase;

    public TextStyleFactory(ITextStyles textStyles)
    {
        this.textStyles = textStyles;
    }

    /// <summary>
    /// A null slide gives a null collection, so this factory falls back to
    /// ProjectProvider.CurrentTextStyles.
    /// </summary>
    public TextStyleFactory(ISlideBase? slideBase = null) : this(slideBase?.TextStyles)
    {
        this.slideBase = slideBase;
    }

    /// <summary>
    /// The slide this factory was made for; null when it was given a collection or nothing.
    /// </summary>
    public TextStyleCollectionRef TextStyleCollectionRef => slideBase == null ? null : new TextStyleCollectionRef(slideBase);

    public static void InitializeInstance()
    {
        TextStyleFactoryProvider.Initialize(new TextStyleFactory());
    }

    public ITextStyle GetTextStyle(ITextStyleRef styleRef)
    {
        if (this.textStyles != null)
            return this.textStyles.GetTextStyle(styleRef);

        // Returns null when no project styles are current.
        return ProjectProvider.CurrentTextStyles?.GetTextStyle(styleRef);
    }

    public ITextStyle GetHyperlinkTextStyle()
    {
        if (this.textStyles != null)
            return this.textStyles.HyperlinkStyle;

        return ProjectProvider.CurrentTextStyles?.HyperlinkStyle;
    }
}
