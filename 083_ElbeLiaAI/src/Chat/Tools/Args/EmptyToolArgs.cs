/*
 * Argument type with no members, for tools that take no input.
 */
namespace ElbeLia.AI.Chat.Tools.Args;

sealed class EmptyToolArgs
{
}
