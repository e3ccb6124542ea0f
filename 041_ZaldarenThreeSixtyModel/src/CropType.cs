namespace Zaldaren.ThreeSixty.Model;

using System.ComponentModel;

/// <summary>
/// Defines the various crop points for an Zaldaren Three Sixty Character
/// This Enum now serves as an internal reference to ResourceSupplier keys, and is not ideal. It should be replaced
/// in the future by sending the Character ID to resource supplier.
/// Only additions post 9.24 should be added to FileName or MaxThumbnailDimension attributes.  This is to maintain backwards compatibility with 9.24.
/// </summary>
public enum CropType
{
    /// <summary>
    /// Unknown has no attributes, so lookups of its resource key, file name or size find nothing.
    /// </summary>
    Unknown,
    /// <summary>
    /// Each crop carries a resource key, a file name, a short code and the largest thumbnail side
    /// in pixels; Full allows 1024.
    /// </summary>
    [ResourceKey("CropTypeHeadshot"), FileName("headshot.png"), Description("c"), MaxThumbnailDimension(512)]Headshot,
    [ResourceKey("CropTypeTorso"), FileName("torso.png"), Description("b"), MaxThumbnailDimension(512)]Torso,
    [ResourceKey("CropTypeFull"), FileName("full.png"), Description("a"), MaxThumbnailDimension(1024)]Full,
    Circle,
    Classic,
    /// <summary>
    /// Render kinds the character renderers are asked for: Resize a fresh crop of a replaced character,
    /// HeadAndShoulders the illustrated character's slide render, Fit the photographic pose's whole
    /// picture.
    /// </summary>
    Resize,
    HeadAndShoulders,
    Fit,
    /// <summary>
    /// The wide (16:9) crop the character browsers show when a character is inserted or replaced
    /// on a slide.
    /// </summary>
    WideScreen,
    Square,
    Center,
    ChestShot
}
