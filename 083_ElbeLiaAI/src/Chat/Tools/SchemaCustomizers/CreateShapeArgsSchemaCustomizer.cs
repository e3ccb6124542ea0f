/*
 * Adds an enum of shape type names, taken from the project model, to the exported JSON schema of a
 * ShapeType property.
 */
using System;
using System.Linq;

using ElbeLia.AI.Chat.ProjectModel;

using System.Text.Json.Nodes;
using System.Text.Json.Schema;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

internal sealed class CreateShapeArgsSchemaCustomizer : IToolArgsSchemaCustomizer
{
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {

        // The name match ignores case; schema nodes with no property info, such as the root, fail
        // the == true test and are left unchanged.
        if (context.PropertyInfo?.Name.Equals("ShapeType", StringComparison.OrdinalIgnoreCase) == true)
        {
            Type[] types = ProjectModelHelper.GetShapeTypes();
            jsonObject.Insert(0, "enum", new JsonArray(types
                .Select(type => JsonValue.Create(type.Name))
                .Cast<JsonNode>()
                .ToArray()));
        }
    }
}
