/*
 * Describes a named color scheme as a list of named color groups, each holding a list of bwColor
 * values.
 */
using Zaldaren.Bridgewater.Common.Drawing;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    public interface ICssColorGroup
    {
        string Name { get; }
        IList<bwColor> Colors { get; }
    }

    public interface ICssColorScheme
    {
        string Name { get; }
        IList<ICssColorGroup> ColorGroups { get; }
    }
}
