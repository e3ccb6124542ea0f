/*
 * Line kinds: Default 0, None 1, Solid 2, Gradient 3.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum LineType
    {
        Default,
        None,
        Solid,
        Gradient
    }
}
