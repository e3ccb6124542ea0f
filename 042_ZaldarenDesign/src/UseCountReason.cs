/*
 * Whether a use count is actual or only a hint.
 */
namespace Zaldaren.Design;

public enum UseCountReason
{
    Actual,
    Hint,
}
