/*
 * Lets System.Text.Json write a value declared as ShapeModelBase by serializing it as its runtime
 * type, either ShapeModel or PictureModel, with the same options; any other subtype throws
 * NotSupportedException.
 */
using Zaldaren.DataModel.Design.Shapes;
using ElbeLia.AI.Chat.ProjectModel;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Utils;

using ShapeModel = ElbeLia.AI.Chat.ProjectModel.ShapeModel;

/// <summary>
/// Converter to add support to a property that uses the base ShapeModelBase as a type
/// </summary>
class ShapeModelBaseConverter : JsonConverter<ShapeModelBase>
{

    public override ShapeModelBase Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        throw new NotImplementedException();

    }

    public override void Write(
        Utf8JsonWriter writer,
        ShapeModelBase value,
        JsonSerializerOptions options)
    {
        if (value is ShapeModel shape)
        {
            // Using the concrete type as the generic argument writes that type's own properties
            // and does not pick this base-type converter again.
            JsonSerializer.Serialize(writer, shape, options);
            return;
        }

        if (value is PictureModel picture)
        {
            JsonSerializer.Serialize(writer, picture, options);
            return;
        }

        throw new NotSupportedException($"Unsupported ShapeModelBase type: {value.GetType().Name}");
    }
}
