/*
 * Picks the output format of ITextControl.ToFormattedText: Flash or Html5.
 */
namespace Zaldaren.Model.Text;

public enum TextConvertType
{
    Flash,
    Html5
}
