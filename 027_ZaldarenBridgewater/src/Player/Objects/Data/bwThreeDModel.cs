/*
 * Model transform with only rotation and position; its converter adds nothing, so the JSON carries
 * just the quaternion and position arrays.
 */
using System.Numerics;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data;

[JsonConverter(typeof(bwThreeDModelConverter))]
public class bwThreeDModel : bwInfiniteLifetimeMarshalByRefObject, IThreeDTransform
{
    public Quaternion Quaternion { get; set; }

    public Vector3 Position { get; set; }


}

public class bwThreeDModelConverter : bwThreeDTransformConverter<bwThreeDModel>;
