/*
 * Lists the kinds of xAPI statement; Basic is 0 and the default.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum XApiStatementType
    {
        Basic,
        Advanced,
    }
}
