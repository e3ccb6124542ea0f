using Zaldaren.Design.Ai.Audio;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// Opens the AI audio dialog for managing cloned voices.
/// </summary>
internal class ManageAiVoicesCommand : InsertAiAudioCommand
{
  /// <inheritdoc />
  public override string Text => Properties.Resources.ManageAiVoicesCommandText;

  /// <inheritdoc />
  public override string ToolTipTitle => Properties.Resources.ManageAiVoicesCommandToolTip;

  /// <inheritdoc />
  protected override string AnalyticsTriggeredFrom => "menu_bar_manage_ai_voices";

  /// <inheritdoc />
  protected override AiAudioServiceType ServiceType => AiAudioServiceType.VoiceCloning;

  /// <summary>
  /// Initializes a new instance of the <see cref="ManageAiVoicesCommand"/> class.
  /// </summary>
  public ManageAiVoicesCommand()
  {
    // Only the icon differs here; the dialog mode comes from ServiceType.
    Image = SR.GetSharedImage(SharedImages.ManageClonedVoices128);
  }
}
