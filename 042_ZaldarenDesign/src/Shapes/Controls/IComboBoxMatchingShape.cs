/*
 * Combo box for matching questions that exposes its correct answer text, an Editable switch, and a
 * natural width computed from a height.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IComboBoxMatchingShape : IComboBoxShape
{
    string CorrectAnswerText { get; }
    bool Editable { get; set; }

    int GetNaturalWidth(float height);
}
