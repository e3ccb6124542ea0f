/*
 * Length-limited text entry box with multi-line and focus-on-show flags.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
namespace ElbeLia.Shapes.Controls;

public interface ITextEntryShape : ILengthLimitedTextEntry, ITextBox
{
    bool MultiLine { get; set; }
    bool SetFocusOnShow { get; set; }
}
