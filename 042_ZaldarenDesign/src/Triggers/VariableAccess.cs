/*
 * Two access levels; readwrite is 0, so it is the enum's default value.
 */
namespace Zaldaren.Design.Triggers;

public enum VariableAccess
{
    readwrite, // default
    _readonly
}
