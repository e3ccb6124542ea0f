/*
 * JavaScript actor kinds: static account, static mailbox or random account.
 */
namespace Zaldaren.Design.Publish
{
    public enum ActorJavaScriptType
    {
        StaticAccount,
        StaticMailbox,
        RandomAccount
    }
}
