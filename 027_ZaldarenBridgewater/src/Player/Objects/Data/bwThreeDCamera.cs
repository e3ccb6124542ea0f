/*
 * Camera transform plus field of view and zoom; its converter writes the inherited quaternion and
 * position arrays, then appends "fov" and "zoom" values in the same JSON object.
 */
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace Zaldaren.Bridgewater.Player.Objects.Data;

[JsonConverter(typeof(bwThreeDCameraConverter))]
public class bwThreeDCamera : bwInfiniteLifetimeMarshalByRefObject, IThreeDTransform
{
    public Quaternion Quaternion { get; set; }

    public Vector3 Position { get; set; }

    public double CameraFov { get; set; }
    public double CameraZoom { get; set; }
}

public class bwThreeDCameraConverter : bwThreeDTransformConverter<bwThreeDCamera>
{
    private static class SerializationConstants
    {
        public const string Fov = "fov";
        public const string Zoom = "zoom";
    }

    protected override void WriteObject(JsonWriter writer, bwThreeDCamera value)
    {
        // WriteJson has already opened the object, so these properties land beside the transform
        // arrays.
        base.WriteObject(writer, value);
        writer.WritePropertyName(SerializationConstants.Fov);
        writer.WriteValue(value.CameraFov);

        writer.WritePropertyName(SerializationConstants.Zoom);
        writer.WriteValue(value.CameraZoom);
    }
}
