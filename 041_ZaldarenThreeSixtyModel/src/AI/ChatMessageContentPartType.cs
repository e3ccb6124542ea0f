/*
 * Lists the kinds of chat message content parts, each tied by ApiString to its wire name.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model.AI;

public enum ChatMessageContentPartType
{
    [ApiString("text")]
    Text,

    [ApiString("image_url")]
    Image
}
