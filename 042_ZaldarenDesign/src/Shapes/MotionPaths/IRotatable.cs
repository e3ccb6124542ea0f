/*
 * Anything with a rotation that can be read and set.
 */
namespace Zaldaren.Design.Shapes.MotionPaths;

internal interface IRotatable
{
    float Rotation { get; set; }
}
