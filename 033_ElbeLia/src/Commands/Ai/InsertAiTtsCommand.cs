using Zaldaren.Design.Ai.Audio;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// Opens the AI audio dialog for text-to-speech generation.
/// </summary>
internal class InsertAiTtsCommand : InsertAiAudioCommand
{
  /// <inheritdoc />
  public override string Text => Properties.Resources.InsertAiTextToSpeechCommandText;

  /// <inheritdoc />
  public override string ToolTipTitle => Properties.Resources.InsertAiTextToSpeechCommandToolTip;

  /// <inheritdoc />
  protected override string AnalyticsTriggeredFrom => "menu_bar_insert_ai_tts";

  /// <inheritdoc />
  protected override AiAudioServiceType ServiceType => AiAudioServiceType.TextToSpeech;

  /// <summary>
  /// Initializes a new instance of the <see cref="InsertAiTtsCommand"/> class.
  /// </summary>
  public InsertAiTtsCommand()
  {
    // Only the icon differs here; the dialog mode comes from ServiceType.
    Image = SR.GetSharedImage(SharedImages.AiSpeech128);
  }
}
