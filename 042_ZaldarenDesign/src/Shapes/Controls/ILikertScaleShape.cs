/*
 * Likert scale shape that may sit inside a nullable owner shape and exposes its scale items,
 * number display, right-to-left state and computed location. Callers rebuild it with UpdateScale
 * and report right-to-left or child changes through the two notify methods.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes.Controls;

public interface ILikertScaleShape : IShape
{
    int ActualStartTime { get; }

    IShape? OwnerShape { get; set; }

    float OverflowMargins { get; }

    bool RightToLeft { get; }

    IAnswers ScaleItems { get; }

    bool ShowNumbers { get; set; }

    RectangleF CalcLocation { get; }

    void UpdateScale();

    void NotifyRightToLeftChanged();

    void NotifyChildChanged();
}
