/*
 * Base for ribbon commands that send a sound's audio to an external editor and swap in the result.
 * OnUpdate enables the command only when GetSound returns a sound that has an asset. EditAudio
 * first waits for any pending waveform work. It then runs the edit inside a timing update and an
 * undo group, saving the current audio to a temp file and opening the editor on it. If an edited
 * file comes back, UpdateAudioAsset turns it into a new asset and assigns it to the shape, and any
 * failure rolls the undo group back.
 */
using Zaldaren.Audio;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Threading;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System;
using System.IO;


namespace Zaldaren.Design.Commands.Ribbon
{
    public abstract class RibbonAudioEditorBaseCommand : BaseCommand
    {
        protected RibbonAudioEditorBaseCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.blankAudio);
            Shortcut = System.Windows.Forms.Shortcut.None;
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.AudioNewLineEditor;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Resources.Properties.Resources.AudioEditorToolTip;
            }
        }

        /// <summary>
        /// Subclasses can override this to pick a different sound; by default it takes the sound
        /// from the formatter context.
        /// </summary>
        protected virtual ISound GetSound()
        {
            return FormatterContext.Sound;
        }

        protected override void OnUpdate()
        {
            // The null-conditional with "== true" treats a missing sound the same as one without
            // an asset: both disable the command.
            Enabled = GetSound()?.HasAsset == true;
        }

        protected void EditAudio(ISound soundShape, ISoundTimeLayerContext soundTimeLayerContext)
        {
            using (new WaitCursor())
            {
                // Waits under a wait cursor for the renderer's waveform task, if one exists, so
                // the edit does not start while the waveform is still being produced.
                var task = soundTimeLayerContext.SoundTimeLayerRenderer.WavePathAsyncStatus;
                task?.WaitToComplete();
            }


            // The timing update is ended in the finally block, so it is closed even on an early
            // return or an exception.
            var timeing = soundShape.BeginTimingUpdate(Zaldaren.Design.Properties.Resources.EditAudio);
            try
            {
                var project = BaseCommand.Project;
                using (var undoGroup = CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.EditAudio))
                {
                    // The shape is registered with the undo group before anything changes, so a
                    // rollback can restore it.
                    undoGroup.Add(soundShape);

                    // Fills in the shape's original filename from its asset only when it is still
                    // empty.
                    if (string.IsNullOrEmpty(soundShape.OriginalFilename))
                    {
                        soundShape.OriginalFilename = soundShape.Asset.OriginalFilename;
                    }


                    using (var af = new AudioApi(project.TempDirectory))
                    {
                        var dataAsTempFile = soundTimeLayerContext.AudioAPI.SaveAsTempFile();
                        // The editor writes its output to a WAV file in the temp folder, named
                        // from the asset's display name with its extension changed.
                        var tempFilename = Path.Combine(PathHelper.GetTempFolder().FullName, Path.ChangeExtension(soundShape.Asset.DisplayName, Zaldaren.Audio.Design.AudioDefaultsSettings.FileExtentionWav));

                        af.OpenFile(dataAsTempFile);
                        var ret = af.Edit(null, tempFilename);

                        // If the current project changed while the editor was open, the method
                        // returns without touching the shape. That return also skips the layer
                        // invalidation below.
                        if (project != BaseCommand.Project)
                        {
                            return;
                        }

                        // Rolls back when the editor reports failure or when the output cannot be
                        // turned into an asset; the second check runs only after a successful
                        // edit.
                        if (!ret || !UpdateAudioAsset(soundShape, tempFilename))
                        {
                            undoGroup.Rollback();
                        }
                    }
                }
            }
            finally
            {
                if (timeing != null)
                    soundShape.EndTimingUpdate(timeing);
            }

            var targetLayer = soundTimeLayerContext.Layer;
            if (targetLayer == null)
                return;
            targetLayer.Invalidate();
        }

        /// <summary>
        /// Returns false when the edited file is missing or no asset is created. On success the new
        /// asset copies the old asset's properties, gets fresh edited and modified times, and
        /// replaces the shape's asset.
        /// </summary>
        protected static bool UpdateAudioAsset(ISound soundShape, string newMp3FileName)
        {
            if (!File.Exists(newMp3FileName))
                return false;


            var newSoundAsset = BaseCommand.Project.Assets.CreateAudioAsset(newMp3FileName, newMp3FileName, AudioImportSource.Editor,
                mutableAudioAsset =>
                {
                    mutableAudioAsset.CopyPropertiesFrom(soundShape.Asset);
                    mutableAudioAsset.DateEdited = mutableAudioAsset.DateModified = DateTime.Now;

                });

            if (newSoundAsset != null)
            {
                soundShape.ChangeAsset(newSoundAsset);
                return true;
            }

            return false;

        }
    }
}
