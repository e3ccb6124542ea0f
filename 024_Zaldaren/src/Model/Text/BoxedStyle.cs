using System;

namespace Zaldaren.Model.Text;

/// <summary>
/// How a boxed (variable reference) span is drawn: DarkBack puts the dark box colour behind the
/// text, Dash draws the box border dashed.
/// </summary>
[Flags]
public enum BoxedStyle
{
    None = 0,
    DarkBack = 1,
    Dash = 2,
}
