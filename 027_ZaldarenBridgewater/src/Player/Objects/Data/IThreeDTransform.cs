/*
 * Shared rotation and position contract that the JSON transform converter writes out.
 */
using System.Numerics;

namespace Zaldaren.Bridgewater.Player.Objects.Data;

public interface IThreeDTransform
{
    public Quaternion Quaternion { get; set; }
    public Vector3 Position { get; set; }
}
