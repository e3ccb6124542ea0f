/*
 * String constants naming where the AI audio dialog was opened from; all but Unknown are lowercase
 * underscore tokens.
 */
namespace Zaldaren.Design.Ai.Audio;

public static class AiAudioDialogTriggeredFrom
{
    /// <summary>
    /// As const values, these are copied into each compiled caller, so a changed value reaches
    /// other assemblies only after they are rebuilt.
    /// </summary>
    public const string Unknown = "Unknown";
    public const string MenuBarInsertAiTts = "menu_bar_insert_ai_tts";
    public const string MenuBarInsertAiSfx = "menu_bar_insert_ai_sfx";
    public const string MenuBarManageAiVoices = "menu_bar_manage_ai_voices";
    public const string MenuBarRibbonInsertAiAudio = "menu_bar_ribbon_insert_ai_audio";
    public const string EditAiAudio = "edit_ai_audio";
    public const string ChangeAudioToAi = "change_audio_to_ai";
    public const string ThreeSixtyMediaMarker = "360_media_marker_ai_audio";
    public const string ChatGenerateAudioTts = "chat_generate_audio_tts";
    public const string ChatGenerateAudioSfx = "chat_generate_audio_sfx";
}
