/*
 * Lists text alignments numbered from 1, so default(TextAlign), which is 0, names no member.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum TextAlign
    {
        Left = 1,
        Right,
        Center,
        Justify,
        Leading,
        Trailing
    }
}
