/*
 * Flags for the situation a context is saved in; powers of two, so they combine.
 */
namespace Zaldaren.Runtime.Serialization;

using System;

[Flags]
public enum XContextState
{
    File = 1,
    Theme = 2,
    AutoSave = 4,
    Clipboard = 8,
}
