/*
 * Names the kinds of chat prompts. No member carries an attribute, so their values follow
 * declaration order from zero.
 */
namespace Zaldaren.ThreeSixty.Model.AI
{
    public enum ChatPromptType
    {
        Welcome,
        Triage,
        Initial,
        Retry,
        StructuredCompletion,
        StreamingCompletion,
        SimpleMessage,
        Ultra,
        Text,
        Mode,
        Phase,
    }
}
