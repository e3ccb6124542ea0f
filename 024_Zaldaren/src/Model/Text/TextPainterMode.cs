/*
 * Values for ITextControl.PainterMode; None is first and so the default.
 */
namespace Zaldaren.Model.Text;

public enum TextPainterMode
{
    None,
    Once,
    Always
}
