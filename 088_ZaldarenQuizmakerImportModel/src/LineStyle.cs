/*
 * Copies a line's cap, compound, join and dash types, its width and its arrowhead types and sizes
 * from the source object by reflection. Every value except the width is an integer code.
 */
using System;
namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class LineStyle : ImportBase
{
    public LineStyle(object lineStyle)
    {
        this.LineCapType = GetProperty<int>(lineStyle, "LineCapType");
        this.LineCompoundType = GetProperty<int>(lineStyle, "LineCompoundType");
        this.LineJoinType = GetProperty<int>(lineStyle, "LineJoinType");
        this.LineDashType = GetProperty<int>(lineStyle, "LineDashType");
        // The width is read as a float, unlike the other line settings, which are integer codes.
        this.LineWidth = GetProperty<float>(lineStyle, "LineWidth");
        this.ArrowBeginType = GetProperty<int>(lineStyle, "ArrowBeginType");
        this.ArrowBeginSize = GetProperty<int>(lineStyle, "ArrowBeginSize");
        this.ArrowEndType = GetProperty<int>(lineStyle, "ArrowEndType");
        this.ArrowEndSize = GetProperty<int>(lineStyle, "ArrowEndSize");
    }

    public int ArrowBeginSize { get; private set; }
    public int ArrowBeginType { get; private set; }
    public int ArrowEndSize { get; private set; }
    public int ArrowEndType { get; private set; }
    public int LineCapType { get; private set; }
    public int LineCompoundType { get; private set; }
    public int LineDashType { get; private set; }
    public int LineJoinType { get; private set; }
    public float LineWidth { get; private set; }
}
