/*
 * Maps motion path names to explicit integer preset values, listed by name rather than by value.
 */
namespace ElbeLia.Import.PowerPoint.Animations;

// ReSharper disable InconsistentNaming
// Reference: http://msdn.microsoft.com/en-us/library/documentformat.openxml.presentation.animatemotion.aspx
internal enum MotionPathPreset
{
    ArcDown = 37,
    ArcLeft = 51,
    ArcRight = 58,
    ArcUp = 44,
    /// <summary>
    /// CustomPath is 0, so default(MotionPathPreset) and any uninitialized field read as
    /// CustomPath.
    /// </summary>
    CustomPath = 0,
    LineDown = 42,
    LineLeft = 35,
    LineRight = 63,
    LineUp = 64,
    LoopDeLoop = 24,
    LoopHorizontal8 = 26,
    LoopVertical8 = 22,
    /// <summary>
    /// The same member names appear in EntranceExitPreset with other numbers, so numeric values
    /// from one enum are meaningless in the other.
    /// </summary>
    ShapeCircle = 1,
    ShapeDiamond = 3,
    ShapeEqualTriangle = 13,
    ShapeHexagon = 4,
    ShapeOctagon = 10,
    ShapeParallelogram = 14,
    ShapePentagon = 15,
    ShapeRightTriangle = 2,
    ShapeSquare = 7,
    ShapeTrapezoid = 8,
    TurnDown = 50,
    TurnDownRight = 36,
    TurnUp = 43,
    TurnUpRight = 57
}
