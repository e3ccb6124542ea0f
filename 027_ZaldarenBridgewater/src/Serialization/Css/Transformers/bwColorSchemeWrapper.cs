/*
 * Adapts a frame colour scheme to ICssColorScheme, wrapping each of its colour groups for the CSS
 * transformers.
 */
using Zaldaren.Bridgewater.Frame;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
  public sealed class bwColorSchemeWrapper : ICssColorScheme
  {
    private readonly bwColorScheme colorScheme;
    private List<ICssColorGroup>? colorGroups;

    public string Name => colorScheme.Name;
    /// <summary>
    /// The groups are wrapped on first access and cached. Groups added to the scheme after that
    /// point are not seen.
    /// </summary>
    public IList<ICssColorGroup> ColorGroups => colorGroups ??
      (colorGroups = colorScheme.ColorGroups.Select(g => new bwColorGroupWrapper(g)).Cast<ICssColorGroup>().ToList());

    public bwColorSchemeWrapper(bwColorScheme colorScheme)
    {
      this.colorScheme = colorScheme;
    }
  }
}
