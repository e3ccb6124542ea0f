using Zaldaren.Enums;

namespace Zaldaren.Design.TextStyles.Model;

static class TextStyleTypeExtensions
{
  /// <summary>
  /// Modified custom styles also count as custom.
  /// </summary>
  public static bool IsCustom(this TextStyleType textStyleType) =>
    textStyleType == TextStyleType.Custom ||
    textStyleType == TextStyleType.ModifiedCustom;

  /// <summary>
  /// The paragraph (P) and hyperlink (A) levels, which take no font of their own.
  /// </summary>
  public static bool IsParagraphOrHyperlink(this TextStyleLevel level) =>
    level is TextStyleLevel.P or TextStyleLevel.A;
}
