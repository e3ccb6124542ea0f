/*
 * Holds a list of color menu colors for a fill.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.UI.PlayerProperties;

public interface IColorMenuColorFill
{
    IList<IColorMenuColor> Colors { get; }
}
