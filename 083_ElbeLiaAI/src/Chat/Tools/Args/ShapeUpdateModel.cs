/*
 * Describes one shape's desired state for creation or update: the shape update tool's jq query
 * must emit objects of this shape, and the tool result lists them back. Scalar settings are
 * nullable so that null stands for not provided, and every member is init-only. Text, appearance,
 * triggers, picture settings and effects travel as nested models or ids, and two constants bound
 * the star point count.
 */
using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class ShapeUpdateModel
{
    /// <summary>
    /// Minimum valid star point count for <see cref="StarPoints"/>.
    /// </summary>
    internal const int StarPointsMin = 2;

    /// <summary>
    /// Maximum valid star point count for <see cref="StarPoints"/>.
    /// </summary>
    internal const int StarPointsMax = 128;

    /// <summary>
    /// An Id marks an update of that shape; without one, Type names the class to create.
    /// </summary>
    [Description("Shape ID. Required when updating an existing shape; omit when creating a new shape (use 'type' instead).")]
    public string Id { get; init; }

    [Description("Parent group id. Set to add/move shape into an existing group. Set to null to remove from group (see ungroup rules).")]
    public string ParentId { get; init; }

    [Description("The programmatic class type of the shape (e.g., 'OvalShape', 'StarShape'). Used when creating new shapes, or when updating an existing shape to change its type in-place.")]
    public string Type { get; init; }
    
    [Description("id of the slide the perform the operation on, required.")]
    public string SlideId { get; init; }

    #region Bounds Properties (Simplified - no Bounds object)
    
    /// <summary>
    /// Bounds are flat nullable values rather than a rectangle, so a move can set X alone and leave
    /// Y, Width and Height null.
    /// </summary>
    [Description("x position of the shape in pixels, relative to the slide")]
    public float? X { get; init; }
    [Description("y position of the shape in pixels, relative to the slide")]
    public float? Y { get; init; }
    [Description("Width in pixels")]
    public float? Width { get; init; }
    
    [Description("Height in pixels")]
    public float? Height { get; init; }
    
    [Description("Rotation in degrees, clockwise from the top (0 degrees)")]
    public float? Rotation { get; init; }
    [Description("The Z Index of the shape. 0 is the back of the Z order")]
    public int? ZIndex { get; init; }

    #endregion

    #region Text Properties (Simplified)

    /// <summary>
    /// PlainText and JsonText are alternative text inputs: plain text carries no formatting, while
    /// JsonText carries blocks and spans that keep it.
    /// </summary>
    [Description("The text of the shape, without formatting")]
    public string PlainText { get; init; }

    [Description("The text of the shape as structured JSON (blocks, spans, font styling). Use this to update text while preserving formatting. Optional top-level \"shadow\": true or false to set text shadow; omit to leave unchanged. Optional per-span \"elevation\", \"linkId\" (GUID). Blocks may include \"listLevel\", margins, and nested \"listStyle\" (listType, listTypeFormat, bulletChar, bulletFont, size, color) for lists.")]
    public TextContentModel JsonText { get; init; }

    #endregion

    #region Shape Properties (Simplified)

    [Description("Alt text")]
    public string AltText { get; init; }
    
    [Description("The display name of the shape, as shown on the timeline in Storyline")]
    public string TypeName { get; init; }
    
    [Description("Indicates if the shape is visble on the slide")]
    public bool? Visible { get; init; }
    
    /// <summary>
    /// Nullable like the other flags, so null means not provided rather than false.
    /// </summary>
    [Description("Set to true to delete the shape")]
    public bool? Deleted { get; init; }
    
    #endregion

    #region Complex Models (Pass-through, unchanged)

    /// <summary>
    /// These are passed through as whole models; null means the model was not provided.
    /// </summary>
    public AppearanceModel Appearance { get; init; }
    public RoundedCornersModel RoundedCorners { get; init; }
    public TriggerModel[] Triggers { get; init; }

    #endregion

    #region Per-type creation properties

    /// <summary>
    /// Range reuses StarPointsMin and StarPointsMax, so 2 and 128 are accepted and 1 or 129 fall
    /// outside. System.Text.Json does not check Range while binding, so any check has to be made by
    /// the caller.
    /// </summary>
    [Description("The number of points on a StarShape. This only applies to creating new StarShape shapes. IMPORTANT: Only accept values within the valid range, tell the user to choose a valid number of points if they request an invalid value.")]
    [Range(StarPointsMin, StarPointsMax)]
    public int? StarPoints { get; init; }

    [Description("When creating a new Picture shape, set to the id of an existing picture (or other shape with an image asset) on the same project to clone that image. Required for duplicating any existing shape (set to the source shape's id from context). Omit only for brand-new shapes with no source (e.g. new OvalShape).")]
    public string SourceShapeId { get; init; }

    #endregion

    #region Shape effects

    [Description("Id of a shape on the same slide/layer to copy shape effects from: shadow, reflection, glow, and soft edges only. Applied after appearance. Omit to leave effects unchanged. Must not equal this shape's id when updating.")]
    public string EffectSource { get; init; }

    #endregion

    #region Picture properties

    /// <summary>
    /// Picture settings are grouped in one model instead of flat properties; it is null for shapes
    /// that are not pictures.
    /// </summary>
    [Description("Picture-specific settings (brightness, crop, mask, opacity, etc.). Use when creating or updating a picture; omit for other shape types.")]
    public PictureModel Picture { get; init; }

    #endregion
}
