/*
 * Three-state flag; Default is zero, so an unassigned field reads Default.
 */
namespace Zaldaren.Design;

public enum BoolType
{
    Default = 0,
    True = 1,
    False = 2
}
