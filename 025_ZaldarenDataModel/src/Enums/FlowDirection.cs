/*
 * Text flow direction: LeftToRight is 0 and RightToLeft is 1.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum FlowDirection
    {
        LeftToRight = 0,
        RightToLeft = 1
    }
}
