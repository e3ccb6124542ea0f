/*
 * Adapts a frame colour group to ICssColorGroup for the CSS transformers, passing its name and
 * colour list straight through.
 */
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Frame;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
  internal sealed class bwColorGroupWrapper : ICssColorGroup
  {
    private readonly bwColorGroup colorGroup;
    public string Name => colorGroup.Name;
    /// <summary>
    /// This returns the group's own list, not a copy.
    /// </summary>
    public IList<bwColor> Colors => colorGroup.Colors;

    public bwColorGroupWrapper(bwColorGroup colorGroup)
    {
      this.colorGroup = colorGroup;
    }
  }
}
