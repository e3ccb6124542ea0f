namespace ElbeLia.Ai.Images;

using System;

/// <summary>The sides of the whole picture that an edited part reaches.</summary>
[Flags]
internal enum AiImageEditSides
{
    None = 0,
    Left = 1,
    Top = 2,
    Right = 4,
    Bottom = 8
}
