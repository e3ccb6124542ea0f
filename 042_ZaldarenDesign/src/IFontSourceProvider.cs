/*
 * Exposes an IFontSource, whose font faces can be listed and replaced.
 */
namespace Zaldaren.Design;

public interface IFontSourceProvider
{
    #region properties
    IFontSource FontSource { get; }

    #endregion
}
