/*
 * Declares an empty sealed type with no members.
 */
namespace Zaldaren.SwfSource.Tags.Actions
{
    public sealed class FieldBuilder
    {
    }
}
