/*
 * Represents one generated AI sound-effect result, built from the prompt, duration and
 * prompt-influence settings in its generation data. It gives the text shown for the asset: its
 * name, a multi-line settings summary and a captions file. Generation posts the prompt to
 * aiConnect with the current project's id and stores the returned file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Utils;
using ElbeLia.AI.Audio.ViewModel;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Audio.ViewModel;

using Properties = ElbeLia.AI.Properties;

internal class AiSoundEffect : GenerableAudio
{
    private const string SfxCaptionsFormatString = "[{0}]";
    
    private readonly AiAudioSfxGenerationData sfxGenerationData;

    public int Number { get; }
    public AiAudioGenerationGroup Group { get; }

    private string captionsFile;

    public AiSoundEffect(
        GenerableAiAudioService service,
        int generateAttempt,
        int number,
        AiAudioGenerationGroup group,
        AiAudioSfxGenerationData sfxGenerationData,
        IAiConnect aiConnect) : base(aiConnect)
    {
        GenerateAttempt = generateAttempt;
        Number = number;
        Group = group;
        GenerationData = sfxGenerationData;
        this.sfxGenerationData = sfxGenerationData;
        // The display label comes from the result's number, so each variant in a group is labelled
        // by its index.
        Display = string.Format(Properties.Resources.AiSoundEffectDisplayFormat, number);
    }

    public override string AssetDisplayName => sfxGenerationData.Prompt;
    /// <summary>
    /// Duration uses the "0.#" format, so 3 shows as "3" and 2.5 as "2.5". Influence uses "P0", so
    /// 0.3 shows as "30%" in en-US. When automatic duration is set, the automatic label replaces
    /// the number.
    /// </summary>
    public override string GenerationDataSummary =>
        new StringBuilder()
            .AppendLine(sfxGenerationData.Prompt)
            .AppendLine(GenerateClosedCaptions ? Environment.NewLine + Properties.Resources.AiAudioCcGeneratedToolTip + Environment.NewLine : string.Empty)
            .AppendLine(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiSfxSettingsDuration,
                sfxGenerationData.AutoDuration
                    ? Properties.Resources.AiSfxSettingsDurationAutomatic
                    : $"{sfxGenerationData.Duration:0.#} {LabelHelper.GetSecondsLabel(sfxGenerationData.Duration)}"))
            .Append(string.Format(Properties.Resources.AiAudioPropertyValuePairFormat,
                Properties.Resources.AiSfxSettingsPromptInfluence, sfxGenerationData.PromptInfluence.ToString("P0"))).ToString();
    /// <summary>
    /// Created on first access and then cached, so later reads reuse the same file. The caption
    /// text is the prompt in brackets, so "rain" becomes "[rain]", and it is timed to TotalTime.
    /// </summary>
    public override string CaptionsFile => captionsFile ??= AiAudioCaptionsGenerator.Generate(string.Format(SfxCaptionsFormatString, sfxGenerationData.Prompt), TotalTime);
    public override bool GenerateClosedCaptions => sfxGenerationData.GenerateClosedCaptions;
    public override bool DisplayClosedCaptionsIcon => false;

    protected override void FillAddToMediaLibraryProperties(Dictionary<string, object> properties)
    {
        properties.Add("ai-audio-generation-index", Number);
    }

    public override void FillSelectionProperties(Dictionary<string, object> properties)
    {
        properties.Add("ai-audio-generation-index", Number);
    }

    /// <summary>
    /// The result replaces File. The current project's Guid goes with the request, and the token
    /// lets the caller cancel the post.
    /// </summary>
    protected override async Task DoGenerateAsync(CancellationToken cancellationToken)
    {
        // When AutoDuration is false we send the duration, otherwise we don't (i.e AUTO)
        File = await aiConnect.PostSoundEffectAsync(sfxGenerationData.Prompt, sfxGenerationData.AutoDuration ? null : sfxGenerationData.Duration,
            sfxGenerationData.PromptInfluence, ProjectFile.Current.Guid.ToString(), cancellationToken);
    }
}
