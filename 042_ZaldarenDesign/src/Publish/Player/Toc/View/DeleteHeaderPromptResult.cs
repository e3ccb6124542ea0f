/*
 * Answers to a header deletion prompt; None is 0 and so the default.
 */
namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public enum DeleteHeaderPromptResult
    {
        None,
        KeepChildren,
        RemoveChildren
    }
}
