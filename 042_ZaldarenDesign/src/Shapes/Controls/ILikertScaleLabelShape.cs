/*
 * Text box that labels one Likert scale position by ScaleIndex and has settable tip text.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface ILikertScaleLabelShape : ITextBox
{
    int ScaleIndex { get; set; }
    string TipText { get; set; }
}
