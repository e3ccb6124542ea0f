/*
 * Holds the one argument for adding a public library voice; JSON lacking PublicVoiceId fails to
 * deserialize.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class AddSharedVoiceToolArgs
{
    [JsonRequired]
    [Description("The public voice id (also known as the original voice id) of the voice in the public voice library to add to the user's My Voices collection.")]
    public string PublicVoiceId { get; set; }
}
