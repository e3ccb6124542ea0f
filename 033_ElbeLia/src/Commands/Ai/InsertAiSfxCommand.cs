using Zaldaren.Design.Ai.Audio;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Ai;

/// <summary>
/// Opens the AI audio dialog for SFX generation.
/// </summary>
internal class InsertAiSfxCommand : InsertAiAudioCommand
{
  /// <inheritdoc />
  public override string Text => Properties.Resources.InsertAiSoundEffectsCommandText;

  /// <inheritdoc />
  public override string ToolTipTitle => Properties.Resources.InsertAiSoundEffectsCommandToolTip;

  /// <inheritdoc />
  protected override string AnalyticsTriggeredFrom => "menu_bar_insert_ai_sfx";

  /// <inheritdoc />
  protected override AiAudioServiceType ServiceType => AiAudioServiceType.SoundEffects;

  /// <summary>
  /// Initializes a new instance of the <see cref="InsertAiSfxCommand"/> class.
  /// </summary>
  public InsertAiSfxCommand()
  {
    // Only the icon differs here; the dialog mode comes from ServiceType.
    Image = SR.GetSharedImage(SharedImages.AiSoundEffects);
  }
}
