namespace Zaldaren.Design.TextStyles.Model;

/// <summary>
/// Which text styles a slide's theme offers: the full set of the accessible themes, or the older,
/// legacy set.
/// </summary>
public enum TemplateMode
{
    Standard,
    Legacy
}
