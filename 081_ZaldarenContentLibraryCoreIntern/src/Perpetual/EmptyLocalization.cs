/*
 * Localization without content: it reports itself valid, yet it claims no culture and no named
 * entry, and every lookup yields an empty string.
 */
using System.Globalization;

using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
  public class EmptyLocalization : ILocalization
  {
    public bool IsValid => true;

    public bool HasCulture(CultureInfo cultureInfo) => false;

    public bool HasLocalization(CultureInfo cultureInfo, string name) => false;

    public string GetLocalization(CultureInfo cultureInfo, string name) => string.Empty;
  }
}
