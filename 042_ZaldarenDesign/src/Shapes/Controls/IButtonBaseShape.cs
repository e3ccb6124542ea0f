/*
 * Button-like control shape that combines the control, SWF-base and text-box contracts, with a
 * Checked state set by property or by SetChecked.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IButtonBaseShape : IControlShape,
                                    ISwfBaseShape,
                                    ITextBoxBase
{
    bool Checked { get; set; }

    void SetChecked(bool check);
}
