/*
 * Init-only switches choosing which master slide and layout data to gather, plus a nested
 * ShapeContextArgs for their shapes. Unset switches stay false and ShapeContextArgs stays null.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Context.Args;

internal sealed class BaseLayoutContextArgs
{
    [Description("Include master slide / layout height and width, this is always the same as the project height and width")]
    public bool Size { get; init; }

    [Description("Include master slide / layout appearance properties such as the background fill")]
    public bool Appearance { get; init; }

    [Description("Include theme colors applied to the master slide / layout")]
    public bool ThemeColors { get; init; }

    [Description("Include the layouts that belong to each master slide")]
    public bool Layouts { get; init; }

    /// <summary>
    /// A reference type with no default instance, so a caller that wants shape detail for masters
    /// and layouts must set it explicitly.
    /// </summary>
    [Description("Configure what properties about the master slide / layout shapes to include")]
    public ShapeContextArgs ShapeContextArgs { get; init; }
}
