/*
 * Hook that edits an exported tool-argument JSON schema object in place, given the exporter
 * context.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Schema;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

internal interface IToolArgsSchemaCustomizer
{
   void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject);
}
