/*
 * Tags JavaScript as Triggers or User; the values are 0 and 1.
 */
namespace Zaldaren.Player;

public enum JavaScriptType
{
    Triggers,
    User
}
