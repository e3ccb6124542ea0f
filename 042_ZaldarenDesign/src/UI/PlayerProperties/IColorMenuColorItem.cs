/*
 * Named, sortable color menu item with an associated fill.
 */
using System;

namespace Zaldaren.Design.UI.PlayerProperties;

public interface IColorMenuColorItem : IComparable<IColorMenuColorItem>
{
    string Name { get; }
    IColorMenuColorFill Fill { get; }
}
