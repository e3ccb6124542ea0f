/*
 * Argument model for the tool that either adds a shape to a slide or edits one there, with
 * IsCreating choosing the mode. Only SlideId is required, so any other property left out stays
 * null or false. The schema exported for this type passes through
 * CreateOrUpdateShapeArgsSchemaCustomizer, which limits ShapeType to known shape type names.
 */
using Zaldaren.DataModel.Design.Shapes;
namespace ElbeLia.AI.Chat.Tools.Args;

using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.ProjectModel;
using Tools.SchemaCustomizers;

[SchemaCustomizer(typeof(CreateOrUpdateShapeArgsSchemaCustomizer))]
internal sealed class CreateOrUpdateShapeArgs
{
    [JsonRequired]
    [Description("The ID of the slide to create or update the shape on")]
    public string SlideId { get; set; }

    [Description("The type of shape to create, if creating a new shape. IMPORTANT: This is only used for new shapes, and will not change an existing shape type!")]
    public string ShapeType { get; set; }

    /// <summary>
    /// Carries no Description, so its schema comes only from the ShapeModel type itself.
    /// </summary>
    public ShapeModel ShapeProperties { get; set; }

    [Description("Format: '{Property Name} changed' (e.g., 'Background Color changed', 'Text changed') or 'Multiple properties changed' for multiple changes.")]
    public string Title { get; set; }

    [Description("A detailed description of the changes made to the shape. Use format: 'Property changed from X to Y' (e.g., 'Color changed from black to blue\\nRotated to 45°'). Each change on a separate line. Keep wording minimal.")]
    public string Description { get; set; }

    /// <summary>
    /// Not marked JsonRequired, so an omitted value deserializes as false and the call is treated
    /// as a modification.
    /// </summary>
    [Description("True if creating a new shape, false if modifying an existing shape.")]
    public bool IsCreating{ get; set; }
}
