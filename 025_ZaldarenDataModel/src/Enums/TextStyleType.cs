/*
 * Lists whether a text style is built in or custom, and whether it has been modified.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum TextStyleType
    {
        BuiltIn = 0,
        ModifiedBuiltIn = 1,
        Custom = 2,
        ModifiedCustom = 3
    }
}
