/*
 * Members have implicit values 0 to 2 in declaration order, with Normal first.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum Elevation
    {
        Normal,
        Superscript,
        Subscript
    }
}
