/*
 * LeftToRight is 0, so a default value reads as left to right.
 */
namespace Zaldaren.Model.Text;

public enum ReadingDirection
{
    LeftToRight = 0,
    RightToLeft = 1
}
