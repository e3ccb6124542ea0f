/*
 * Supplies color groups for a color menu through a single read-only Groups sequence.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public interface IColorMenuColorProvider
    {
        IEnumerable<IColorMenuColorGroup> Groups { get; }
    }
}
