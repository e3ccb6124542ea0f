/*
 * Line spacing rules valued 0 to 7 in order, with Single first.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum LineSpacingRule
    {
        Single,
        SinglePt5,
        Double,
        AtLeast,
        Exactly,
        Multiple,
        Percent,
        MultipleTopAligned
    }
}
