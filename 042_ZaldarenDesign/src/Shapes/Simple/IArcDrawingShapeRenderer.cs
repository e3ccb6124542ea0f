/*
 * Arc renderer with two settable angles, and GetAngle to read either one by AngleType.
 */
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple;

public interface IArcDrawingShapeRenderer
{
    float AngleOne { get; set; }
    float AngleTwo { get; set; }

    float GetAngle(AngleType angleType);
}
