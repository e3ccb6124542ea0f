namespace Zaldaren.Design;

/// <summary>
/// The names of the program's commands that the popups ask <c>Command.GetCommand</c> for, by
/// <c>nameof</c>: each is its command's type name without "Command".
/// </summary>
public static class CommandIds
{
    public const string Copy = nameof(Copy);
    public const string Duplicate = nameof(Duplicate);
    public const string CheckBoxFillColorNone = nameof(CheckBoxFillColorNone);
    public const string CheckBoxOutlineColorNone = nameof(CheckBoxOutlineColorNone);
    public const string EyeDropperCheckBoxFillColor = nameof(EyeDropperCheckBoxFillColor);
    public const string EyeDropperCheckBoxOutlineColor = nameof(EyeDropperCheckBoxOutlineColor);
    public const string MoreCheckBoxFillColors = nameof(MoreCheckBoxFillColors);
    public const string MoreCheckBoxOutlineColors = nameof(MoreCheckBoxOutlineColors);
}
