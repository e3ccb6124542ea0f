using System.Threading.Tasks;

namespace Zaldaren.Design.Ai.Audio;

/// <summary>
/// The parent window handle owns the dialog, so it stays above that window; the returned task
/// completes with the dialog's result.
/// </summary>
public interface IAiAudioDialogLauncher
{
  /// <summary>
  /// Shows the AI audio dialog and returns its result.
  /// </summary>
  Task<IAiAudioResult> LaunchAsync(nint parentWindowHandle, AiAudioDialogLaunchOptions launchOptions);
}
