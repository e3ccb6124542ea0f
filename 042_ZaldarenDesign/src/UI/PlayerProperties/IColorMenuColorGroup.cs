/*
 * Named, sortable color group listing its items; CompareTo defines the order.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.PlayerProperties;

public interface IColorMenuColorGroup : IComparable<IColorMenuColorGroup>
{
    string Name { get; }
    IEnumerable<IColorMenuColorItem> ColorItems { get; }
}
