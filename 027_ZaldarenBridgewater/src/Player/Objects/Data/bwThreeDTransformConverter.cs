/*
 * Writes any IThreeDTransform as a JSON object holding a four-number "quaternion" array and a
 * three-number "position" array. WriteJson opens and closes the object around the virtual
 * WriteObject, so subclasses add properties by overriding it and calling the base first. Reading
 * throws NotSupportedException.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace Zaldaren.Bridgewater.Player.Objects.Data;

public class bwThreeDTransformConverter<T> : JsonConverter<T> where T: class, IThreeDTransform
{
    private static class SerializationConstants
    {
        public const string Quaternion = "quaternion";
        public const string Position = "position";
    }
    
    public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
    {
        writer.WriteStartObject();
        WriteObject(writer, value);
        writer.WriteEndObject();
    }

    protected virtual void WriteObject(JsonWriter writer, T value)
    {
        writer.WritePropertyName(SerializationConstants.Quaternion);
        writer.WriteStartArray();

        // The order is X, Y, Z, W, so a reader expecting W first would misread the rotation.
        writer.WriteValue(value.Quaternion.X);
        writer.WriteValue(value.Quaternion.Y);
        writer.WriteValue(value.Quaternion.Z);
        writer.WriteValue(value.Quaternion.W);
        writer.WriteEndArray();

        writer.WritePropertyName(SerializationConstants.Position);
        writer.WriteStartArray();
        writer.WriteValue(value.Position.X);
        writer.WriteValue(value.Position.Y);
        writer.WriteValue(value.Position.Z);
        writer.WriteEndArray();
    }

    public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue,
        JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
