/*
 * Records audio through a dialog and places it on the current slide as a sound shape. The public
 * AddSound first needs a current slide base. It then calls the static RecordSound, which runs the
 * record dialog and turns the recorded MP3 into an audio asset. Inside a wait cursor and an undo
 * group that includes the current slide, the protected AddSound(asset) hands the asset to the
 * sound-from-file command and loads the new sound's timeline. Afterwards the asset is announced as
 * newly imported captionable media, and the main form's editing context is refreshed if the slide
 * view is showing.
 */
#nullable enable

using Zaldaren.Audio;
using Zaldaren.Audio.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonSoundRecordCommand : BaseCommand, IShapeAddCommand
{
    protected RibbonSoundRecordCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.LBR);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Properties.Resources.AndRecordMicDotDotDot;

    public override string ToolTipTitle => Resources.Properties.Resources.RecordSoundToolTip;

    protected override void OnExecute(params object?[] values)
    {
        AddSound();
    }

    protected virtual ISound AddSound(IAudioAsset asset)
    {
        // The returned object is cast straight to ISound, so anything else throws
        // InvalidCastException. The null-forgiving slide base relies on the public AddSound having
        // already checked it.
        ISound sound = (ISound) Command.GetCommand<RibbonSoundFromFileCommand>().AddCompositeSoundToSlide(asset, ProjectProvider.CurrentSlideBase!);
        sound.LoadTimeline();

        return sound;
    }

    public static IAudioAsset? RecordSound()
    {
        // The project setting, the workspace setting and the slide note are captured first because
        // the dialog takes them by ref. They are written back only if the dialog succeeds.
        string audioPrompt = BaseCommand.Project.AudioSettings;
        string workspaceAudioPrompt = Workspace.AudioSettings;
        string originalNote = ProjectProvider.CurrentSlide != null
            ? ProjectProvider.CurrentSlide.Note
            : string.Empty;
        string audioFilter = AudioDefaultsSettings.AudioOpenFilter;

        IAudioAsset? audio = null;
        // The dialog may be accepted without producing a usable item. In that case the settings
        // and note are still saved, but null is returned.
        if (RecordDialogWrapper.DoRecord(BaseCommand.ProjectFile.Project.TempDirectory, out AudioListItem? audioItem, ZaldarenApplication.MainForm, ref audioPrompt,
            ref workspaceAudioPrompt, ref originalNote, true, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SoundOpenFilter, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SoundDirectory, audioFilter))
        {
            if (ProjectProvider.CurrentSlide != null)
            {
                // The note edited in the dialog replaces the slide's note only when a slide is
                // current.
                ProjectProvider.CurrentSlide.Note = originalNote;
            }

            BaseCommand.Project.AudioSettings = audioPrompt;
            Workspace.AudioSettings = workspaceAudioPrompt;

            if (audioItem != null)
            {
                // An asset is built only when the item names an MP3 path that exists on disk. An
                // empty path or a missing file leaves audio null.
                if (!string.IsNullOrEmpty(audioItem.Mp3FilePath) && File.Exists(audioItem.Mp3FilePath))
                {
                    using (new WaitCursor())
                    {
                        audio = BaseCommand.Project.Assets.CreateAudioAsset(
                            audioItem.Mp3FilePath,
                            audioItem.OriginalFileName,
                            AudioImportSource.Recording,
                            (IMutableAudioAsset mutableAudioAsset) =>
                            {
                                // The callback runs on the mutable asset: it derives the display
                                // name from the recording-name resource and clears Source.
                                mutableAudioAsset.CalculateDisplayName(Properties.Resources.RecordingAssetName);
                                mutableAudioAsset.Source = string.Empty;
                            }, audioItem.PcmWaveFileName);
                    }
                }
            }

            // This can be null even though the dialog succeeded, for example when no item or MP3
            // file came back.
            return audio;
        }

        // Restore original note to handle case where it was clicked twice and cancelled the second time
        if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide.Note != originalNote)
        {
            ProjectProvider.CurrentSlide.Note = originalNote;
        }

        return null;
    }

    public ISound? AddSound()
    {
        ISound? sound = null;

        // Without a current slide base, nothing is recorded and null is returned.
        if (ProjectProvider.CurrentSlideBase != null)
        {
            if (RecordSound() is { } audio)
            {
                using (new WaitCursor())
                {
                    // The current slide is added to the undo group before the sound is inserted,
                    // so one named undo step covers the whole insertion.
                    using (IUndoGroup undoGroup = CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.RecordSound))
                    {
                        if (ProjectProvider.CurrentSlide != null)
                        {
                            undoGroup.Add(ProjectProvider.CurrentSlide);
                        }

                        sound = AddSound(audio);
                    }
                }

                // The import message is sent after the undo group and wait cursor have closed. It
                // is sent only when an asset was actually recorded.
                ApplicationDispatcher.Messages.Dispatch(new AssetMessages.NewCaptionableAssetsImported(new[] { audio }, false, AssetMessages.NewCaptionableAssetsImportedSource.Other));
            }
        }

        // The editing context is refreshed only when a sound was added and the slide view exists,
        // is visible and sits on a MainFormBase.
        if (sound is not null &&
            SlideView is not null &&
            SlideView.Visible &&
            SlideView.ParentForm is Zaldaren.Windows.Forms.Forms.MainFormBase mainForm)
        {
            mainForm.UpdateEditingContext(true);
        }

        return sound;
    }

    protected override void OnUpdate()
    {
        Enabled = EditingSlide;
        Visible = true;
    }

    IList<IShape> IShapeAddCommand.Add()
    {
        ISound? sound = AddSound();
        // No sound gives an empty read-only list; a recorded sound gives a one-item list holding
        // it cast to IShape.
        return (sound is null ? new List<IShape>() : new List<IShape> { (IShape)sound }).AsReadOnly();
    }
}
