/*
 * Opens the AI audio dialog over a parent window handle and applies a result, optionally deleting
 * its source file.
 */
using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.Audio;

public interface IAiAudioManager
{
    Task LaunchDialogAsync(nint parentWindowHandle, AiAudioDialogLaunchOptions launchOptions);

    Task<AiAudioApplyResult> TryApplyAsync(AiAudioResult result, bool deleteSourceFile = false);
}
