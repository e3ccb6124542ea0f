/*
 * Holds a picture's requested adjustments as nullable, init-only properties, where null means "not
 * requested" and any value, including false, means the property was set. Each property carries a
 * Description with plain-language guidance for filling it in. The shape-based constructor passes
 * the shared shape state to the base and records the asset's display file name, leaving every
 * adjustment null. NothingSet reports whether neither the base nor any adjustment carries a value.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Context.Args;

namespace ElbeLia.AI.Chat.ProjectModel;

internal class PictureModel : ShapeModelBase
{
    [Description(
        "The brightness of the picture from a preset list")]
    public PictureBrightness? Brightness { get; init; }

    /// <summary>
    /// The -100 to 100 range lives only in this text; the float property itself accepts any value.
    /// </summary>
    [Description(
        "The brightness of the picture when the preset is Custom. " +
        "A number between -100 and 100 that represents a percentage, " +
        "with -100 being very dark, 0 is normal/default, and 100 is very bright.")]
    public float? BrightnessLevel { get; init; }

    [Description(
        "The contrast of the picture from a preset list")]
    public PictureContrast? Contrast { get; init; }

    [Description(
        "The contrast of the picture when the preset is Custom")]
    public float? ContrastLevel { get; init; }

    [Description(
        "Preset list of options to recolor the image with. " +
        "Only use this when the request matches a known PictureColor value, " +
        "use RecolorVariation instead.")]
    public PictureRecolor? Recolor{ get; init; }

    [Description(
        "Custom colors for use when recoloring using the RecolorType of Custom.")]
    public ThemeColorModel? RecolorVariation { get; init; }

    [Description(
        "Preset list of styles to apply to the picture. " +
        "Also called Frame or Picture Frame.")]
    public KnownPictureStyle? PictureStyle { get; init; }

    [Description(
        "Preset list of shapes to apply to the picture. " +
        "Also called Mask.")]
    public KnownPictureShape? PictureShape { get; init; }

    [Description(
        "The color to use when blending")]
    public ThemeColorModel? BlendColor { get; init; }

    [Description(
        "The mode or style to use when blending")]
    public BlendMode? BlendMode { get; init; }

    /// <summary>
    /// The scale runs opposite to the property's name: 0 is fully opaque and 100 is fully
    /// transparent.
    /// </summary>
    [Description(
        "The opacity of the picture. Also called transparency. Value is " +
        "a number between 0 and 100 that represents a percentage, " +
        "with 0 being completely opaque and 100 being completely transparent.")]
    public float? Opacity { get; init; }

    [Description("The color in the image to set as the transparent color.")]
    public ThemeColorModel? TransparentColor { get; init; }

    [Description(
        "Indicates that the user has requested to reset the picture. " +
        "Do not use if the user requests to reset the size.")]
    public bool? ResetPicture { get; init; }

    [Description(
        "Indicates that the user has requested to reset the picture and size. " +
        "Do not use if the user only requests to reset the picture.")]
    public bool? ResetPictureAndSize { get; init; }

    [Description(
        "Indicates that the user has requested to enable or disable the zoom picture feature.")]
    public bool? ZoomPicture { get; init; }

    [Description("The amount to crop off the left side of the picture")]
    public float? CropLeft { get; init; }

    [Description("The amount to crop off the right side of the picture")]
    public float? CropRight { get; init; }

    [Description("The amount to crop off the top side of the picture")]
    public float? CropTop { get; init; }

    [Description("The amount to crop off the bottom side of the picture")]
    public float? CropBottom { get; init; }

    /// <summary>
    /// Stopping a crop sends false, which is still non-null, so NothingSet treats a stop request as
    /// a set value.
    /// </summary>
    [Description(
        "Indicates that the user has requested to crop the selected " +
        "image without specifying dimensions. " +
        "Only call when one image is selected and the user did not " +
        "ask to crop left right, top or bottom. " +
        "Inform the user to make their crop, and then to ask you to 'Stop or finish the crop'. " +
        "Set this value to true when starting a crop and false when stopping a crop.")]
    public bool? Crop{ get; init; }

    /// <summary>
    /// FileName is left out of the NothingSet check, so a model carrying only a file name still
    /// reports nothing set.
    /// </summary>
    [SchemaIgnore]
    [Description("The file name of the image")]
    public string? FileName { get; init; }

    [SchemaIgnore]
    [JsonIgnore]
    public override bool NothingSet
    {
        get
        {
            // If the base shape state has any value set, the check returns false at once and skips
            // the picture properties.
            if (!base.NothingSet)
            {
                return false;
            }

            // All five property patterns must match, so the result is true only when all 20
            // adjustment properties are null; for example, ZoomPicture = false on its own makes it
            // false.
            return this switch
            {
                { BlendColor: null, BlendMode: null, Brightness: null, BrightnessLevel: null } and
                { Contrast: null, ContrastLevel: null, Crop: null, CropBottom: null } and
                { CropLeft: null, CropRight: null, CropTop: null, Opacity: null } and
                { PictureShape: null, PictureStyle: null, Recolor: null, RecolorVariation: null } and
                { ResetPicture: null, ResetPictureAndSize: null, TransparentColor: null, ZoomPicture: null }
                    => true,

                _ => false
            };
        }
    }

    /// <summary>
    /// Leaves every property null so values can be supplied through initializers.
    /// </summary>
    public PictureModel()
    {
    }

    /// <summary>
    /// The selected flag goes to the base unchanged.
    /// </summary>
    public PictureModel(IPictureShape shape, ShapeContextArgs args, bool? selected = null) :
        base(shape, args, selected)
    {
        // Yields null when the shape has no Asset; no adjustment property is read from the shape,
        // so they all stay null.
        FileName = shape.Asset?.DisplayFileName;
    }
}
