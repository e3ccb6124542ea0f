using Zaldaren.Enums;

namespace Zaldaren.Design.TextStyles.Model;

static class TextStyleTypeExtensions
{
  /// <summary>
  /// Protected custom styles also count as custom.
  /// </summary>
  public static bool IsCustom(this TextStyleType textStyleType) =>
    textStyleType == TextStyleType.Custom ||
    textStyleType == TextStyleType.CustomProtected;
}
