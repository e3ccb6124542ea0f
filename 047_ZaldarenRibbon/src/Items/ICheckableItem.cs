using System;

namespace Zaldaren.Ribbon.Items;

/// <summary>
/// A widget with a checked state, which a shortcut to it mirrors.
/// </summary>
public interface ICheckableItem
{
    bool Checked { get; set; }

    event EventHandler CheckedChanged;
}
