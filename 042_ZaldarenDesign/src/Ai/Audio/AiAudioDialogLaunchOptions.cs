namespace Zaldaren.Design.Ai.Audio;

/// <summary>
/// Options used to launch the AI audio dialog.
/// </summary>
public record AiAudioDialogLaunchOptions(
    AiAudioServiceType InitialServiceType,
    AiAudioDialogLaunchMode DialogLaunchMode,
    string InitialText = null,
    bool? GenerateCaptions = null,
    bool GenerateOnLaunch = false,
    string TriggeredFrom = null);
