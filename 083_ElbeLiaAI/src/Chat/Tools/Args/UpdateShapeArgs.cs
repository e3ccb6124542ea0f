/*
 * Carries a jq query, run against a slide or layer, whose output must match ShapeUpdateModel, plus
 * a title and a description of the change. It implements IJqSlideToolArgs, and a named customizer
 * adjusts its schema.
 */
using ElbeLia.AI.Chat.Tools.Attributes;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

[SchemaCustomizer(typeof(CreateOrUpdateShapeArgsSchemaCustomizer))]
internal sealed class UpdateShapeArgs : IJqSlideToolArgs
{
    /// <summary>
    /// Not marked JsonRequired, so a missing SlideId binds as null instead of failing
    /// deserialization.
    /// </summary>
    [Description("The ID of the slide OR slide layer containing the shapes to update. SlideId is required.")]
    public string SlideId { get; set; }

    [JsonRequired]
    [Description("A jq query that selects shapes and computes the updates to apply. Properties must adhere to the associated schema for this property. Only include properties you want to change.")]
    [JqSchema(typeof(ShapeUpdateModel))]
    public string JqQuery { get; set; }

    [Description("Format: '{Property Name} changed' (e.g., 'Background Color changed', 'Text changed') or 'Multiple properties changed' for multiple changes.")]
    public string Title { get; set; }

    [Description("A detailed description of the changes made to the shapes. Use format: 'Property changed from X to Y' (e.g., 'Color changed from black to blue\\nRotated to 45°'). Each change on a separate line. Keep wording minimal.")]
    public string Description { get; set; }
}
