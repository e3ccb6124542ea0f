// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
  /// <summary>
  /// Extensions to <see cref="IShadowStyle"/>.
  /// </summary>
  public static class ShadowStyleExtensions
  {
    /// <summary>
    /// Determines if the color alpha is set to 0 indicating "none".
    /// </summary>
    public static bool IsNone(this IShadowStyle style)
    {
      // Only the alpha channel is tested; red, green, blue and offset are ignored.
      return style.Color.A == 0;
    }

    /// <summary>
    /// Returns true if the style is null or <see cref="IsNone"/>.
    /// </summary>
    public static bool IsNullOrNone(this IShadowStyle style)
    {
      return style == null || style.IsNone();
    }
  }
}
