/*
 * Whether the AI audio dialog opens for new audio or for editing.
 */
namespace Zaldaren.Design.Ai.Audio;

public enum AiAudioDialogLaunchMode
{
    New,
    Edit
}
