/*
 * Fill kinds numbered implicitly, from Default at 0 to Indeterminate at 7.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum FillType
    {
        Default,
        None,
        Solid,
        Gradient,
        Picture,
        Pattern,
        Slide,
        Indeterminate
    }
}
