/*
 * Lists three assignment kinds: Value, Variable and Random.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal enum AssignmentType
    {
        Value,
        Variable,
        Random
    }
}
