/*
 * Declares preview scopes and the detail levels at which theme data is returned.
 */
using Zaldaren.Attributes;

namespace ElbeLia.AI.Chat.Tools.Args;

internal enum PreviewType
{
    Slide,
    Scene,
    Project
}

public enum ThemeReturnFormat
{
    FullDetails,
    Summary,
    NameOnly,
}
