/*
 * Builds the combo-box choices for a trigger slot that holds a media item, and writes the user's
 * pick into the trigger through TriggerUnit. GetOptions lists the existing video shapes, then the
 * sound shapes, then three actions that insert new media. Each existing-shape option carries an
 * action from CreateUnitChangeAction that stores that shape. Each insert action runs a ribbon
 * command, and when the command yields a shape, SelectShape finds it on the trigger by Guid and
 * writes it into the unit. Subclasses decide which shapes are candidates through PotentialShapes.
 */
using System;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using static Zaldaren.Instances;
using Zaldaren.Properties;
using ElbeLia.Triggers.Properties;
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.Commands.Command;
using exTriggers = ElbeLia.Triggers.Internal.ViewModel;

#nullable enable

internal abstract class MediaBlockBase(
    ITrigger trigger,
    exTriggers.ITriggerUnit<IMedia> triggerUnit)
    : ComboBoxBlock(trigger)
{
    protected abstract IEnumerable<IShape> PotentialShapes { get; }

    /// <summary>
    /// Evaluated once, when the block is constructed, so it reflects the unit's value at that
    /// moment; it is true only when the current media is a sound, a video or background audio, and
    /// false when nothing is set.
    /// </summary>
    public override bool IsAssigned { get; }
        = triggerUnit.GetCurrent(trigger) is { IsSound: true }
          or { IsVideo: true }
          or { IsBackgroundAudio: true };

    protected exTriggers.ITriggerUnit<IMedia> TriggerUnit { get; } = triggerUnit;

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        List<ITriggerOption> options = [];
        // Video labels join the shape's display name and its legacy shape's asset, while sound
        // labels below use the display name alone; each group is sorted on its own with
        // NaturalStringComparer, so videos come before sounds.
        options.AddRange(
            this.PotentialShapes
                .Where(shape => shape.IsVideo)
                .Select(shape => new HighlightShapeTriggerOption(
                    $"{shape.DisplayName} - {shape.LegacyShape.Asset}",
                    Zaldaren.Design.Properties.Resources.VideoGroup,
                    this.IsSelected(shape),
                    this.CreateUnitChangeAction(this.TriggerUnit, shape),
                    shape.Guid))
                .OrderBy(option => option.DisplayName, new Zaldaren.Design.Triggers.NaturalStringComparer()));

        options.AddRange(
            this.PotentialShapes
                .Where(shape => shape.IsSound)
                .Select(shape => new HighlightShapeTriggerOption(
                    shape.DisplayName,
                    Zaldaren.Resources.Properties.Resources.Audio,
                    this.IsSelected(shape),
                    this.CreateUnitChangeAction(this.TriggerUnit, shape),
                    shape.Guid))
                .OrderBy(option => option.DisplayName, new Zaldaren.Design.Triggers.NaturalStringComparer()));

        // The entries that insert new media go after both shape groups.
        options.AddRange(this.MediaCreationOptions());

        return this.PrependUnassignedOption(this.TriggerUnit, null, options);
    }

    internal bool IsSelected(IMedia media)
    {
        var current = this.TriggerUnit.GetCurrent(Trigger);
        // False when the unit has no current value; otherwise a match is by Guid, not by
        // reference.
        return current is not null && current.Guid.Equals(media.Guid);
    }

    private TriggerOption[] MediaCreationOptions()
    {
        TriggerOption[] options =
        [
            new(Zaldaren.Resources.Properties.Resources.VideoFromFileDotDotDot, Zaldaren.Design.Properties.Resources.VideoGroup, false, this.VideoFromFile, true),
            new(Zaldaren.Design.Properties.Resources.SoundFromAndFileDotDotDot.StripMnemonic(), Zaldaren.Resources.Properties.Resources.Audio, false, this.SoundFromFile, true),
            new(Zaldaren.Resources.Properties.Resources.RecordMicDotDotDot, Zaldaren.Resources.Properties.Resources.Audio, false, this.RecordSound, true)
        ];

        return options;
    }

    private static class MediaAnalyticConstants
    {
#pragma warning disable CA1720

        public const string RecordVideo = nameof(RecordVideo);

        public const string RecordSound = nameof(RecordSound);

#pragma warning restore CA1720
    }

    private void SelectShape(Guid? guid)
    {
        // A null Guid means the command could not be found or produced no shape, and the unit is
        // left unchanged.
        if (guid is null)
        {
            return;
        }

        var shape = Trigger.FindShape(guid.Value);

        this.TriggerUnit.SetValue(Trigger, shape);
    }

    private void VideoFromFile()
    {
        var shape = GetCommand<RibbonMovieFromFileCommand>()?.AddMovieClip();
        this.SelectShape(shape?.Guid);
    }

    private void SoundFromFile()
    {
        // The sound command returns a collection here; only its first shape is selected.
        var shape = GetCommand<RibbonSoundFromFileCommand>()?.AddSound()?.FirstOrDefault();
        this.SelectShape(shape?.Guid);
    }

    private void RecordSound()
    {
        var shape = GetCommand<RibbonSoundRecordCommand>()?.AddSound();
        this.SelectShape(shape?.Guid);

        // The analytics event is sent after every recording attempt, including one that yields no
        // shape.
        Zaldaren.Instances.Analytics.Track("trigger-option-selected", new Dictionary<string, object> { { "trigger-option-name", MediaAnalyticConstants.RecordSound } });
    }
}
