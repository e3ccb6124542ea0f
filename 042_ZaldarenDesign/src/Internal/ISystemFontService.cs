using System.Collections.Generic;

namespace Zaldaren.Design.Internal;

/// <summary>
/// Abstraction over operating-system font queries.
/// </summary>
internal interface ISystemFontService
{
    /// <summary>
    /// Returns the names of the fonts referenced by <paramref name="fontSource"/> that are not
    /// installed on the system.
    /// </summary>
    IEnumerable<string> GetMissingFonts(IFontSource fontSource);
}
