/*
 * Writes ShapeModelBase values as their concrete runtime type, so the JSON carries the members of
 * ShapeModel or PictureModel rather than only the base type's members; reading is rejected.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.ProjectModel;
using System;

namespace ElbeLia.AI.Chat.Context;

using ShapeModel = ElbeLia.AI.Chat.ProjectModel.ShapeModel;

/// <summary>
/// Converts ShapeModelBase to the appropriate derived type.
/// </summary>
class ShapeModelBaseConverter : JsonConverter<ShapeModelBase>
{
    public override ShapeModelBase Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        throw new NotSupportedException("Deserializing ShapeModelBase is not supported.");
    }

    public override void Write(Utf8JsonWriter writer, ShapeModelBase value, JsonSerializerOptions options)
    {
        // Each case calls Serialize with the derived static type, so System.Text.Json resolves
        // that type's contract instead of coming back to this converter.
        switch (value)
        {
            case ShapeModel shape:
                JsonSerializer.Serialize(writer, shape, options);
                break;

            case PictureModel picture:
                JsonSerializer.Serialize(writer, picture, options);
                break;

            // Any other subclass throws, so a new subtype needs its own case here before it can be
            // written.
            default:
                throw new NotSupportedException($"Unsupported ShapeModelBase type: {value.GetType().Name}");
        }
    }
}
