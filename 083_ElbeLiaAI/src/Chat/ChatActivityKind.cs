/*
 * Kinds of reported chat activity: the model thinking, or a tool executing.
 */
namespace ElbeLia.AI.Chat;

internal enum ChatActivityKind
{
    Thinking,
    ExecutingTool
}
