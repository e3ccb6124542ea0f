/*
 * Lists the roles a chat message can carry, each mapped by ApiString to its lowercase API string.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model.AI
{
    public enum ChatMessageRole
    {
        [ApiString("system")]
        System,

        [ApiString("user")]
        User,

        [ApiString("assistant")]
        Assistant,

        [ApiString("tool")]
        Tool
    }
}
