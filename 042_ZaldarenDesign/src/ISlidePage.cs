/*
 * Named, pinnable page identified by a Guid; it raises events when renamed or removed.
 */
using System;
namespace Zaldaren.Design;

public interface ISlidePage
{
    Guid Guid { get; }

    string? EditName { get; set; }

    string DisplayName { get; }

    bool CanEditName { get; }

    bool IsPinned { get; set; }

    event EventHandler? NameChanged;

    event EventHandler? Removed;
}
