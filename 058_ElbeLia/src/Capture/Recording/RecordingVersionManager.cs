/*
 * Brings a project's recording assets up to date under the project's SyncRoot lock. First it drops
 * recordings that share an asset GUID and refreshes the sub-frames of action slides. Then a first
 * pass checks whether any recording's asset is dirty, and only in that case does a second pass
 * rebuild the dirty ones inside a single BatchOperation. Each rebuild runs either through a
 * ProgressWorker dialog or inline with a status message on the player service. Every rebuild holds
 * the project's RecordingEditor for its duration.
 */
using Threading = Zaldaren.Threading;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.Collections.Generic;
using Zaldaren.Capture.Forms;
using Zaldaren.Capture.Recording;
using Zaldaren.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Player;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Properties.CaptureResources;
using ElbeLia.Slides;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Capture.Recording
{
    public sealed class RecordingVersionManager
    {
        internal bool UpdateRecordingAssets(IProject project, IPlayerService service, bool showProgressUI,
            RecordingEditor recordingEditor, IRecordings recordings)
        {
            lock (project.SyncRoot)
            {
                // Duplicates are removed before the dirty check, so neither pass sees them.
                RemoveBrokenAssetLinks(recordings);
                UpdateBackgroundImageLocations(project);

                // Detection stops at the first dirty asset. This avoids opening a batch operation
                // when nothing needs rebuilding.
                bool needsUpdate = false;
                foreach (IRecording recording in recordings)
                {
                    if (StoryFile.CurrentProject.AssetIsDirty(recording.AssetGuid))
                    {
                        needsUpdate = true;
                        break;
                    }
                }

                if (needsUpdate)
                {
                    using (new BatchOperation("Upgrading Recording Assets", project, true, "UpdateRecordingAssets"))
                    {
                        int i = 0;
                        foreach (IRecording recording in recordings)
                        {
                            // The counter is 1-based and counts every recording visited, dirty or
                            // not. For example, when the third recording is dirty the message
                            // shows 3.
                            i++;
                            // Cancelling stops the remaining recordings, but those already rebuilt
                            // stay rebuilt. The method still returns true.
                            if (service != null && service.Cancelled)
                                break;

                            if (StoryFile.CurrentProject.AssetIsDirty(recording.AssetGuid))
                            {
                                if (showProgressUI)
                                {
                                    using (ProgressWorker progressWorker = new ProgressWorker())
                                    {
                                        progressWorker.DoWork += progressWorker_DoWork;
                                        // This worker cannot be cancelled; only the service check
                                        // above can stop the loop between recordings.
                                        progressWorker.SupportsCancellation = false;
                                        string title = CaptureResources.Resources.PerformingProjectMaintenance;
                                        if (!String.IsNullOrEmpty(recording.Name))
                                        {
                                            title = String.Format(CaptureResources.Resources
                                                .PerformingProjectMaintenanceX, recording.Name);
                                        }

                                        // The recording and editor arguments arrive in
                                        // progressWorker_DoWork as an object array in this order.
                                        progressWorker.StartTask(title, recording, recordingEditor);
                                    }
                                }
                                else
                                {
                                    if (service != null)
                                    {
                                        string message = String.Format(
                                            CaptureResources.Resources.PerformingProjectMaintenanceXDotDotDot,
                                            i);
                                        service.Progress.SetDescription(message);
                                    }

                                    UpdateRecordingAsset(recording);
                                }
                            }
                            else
                            {
                                Zaldaren.Diagnostics.Loggers.Capture.LogInformation(
                                    "Assets for recording '{RecordingName}' are up to date, no need to rebuild (Recording {RecordingGuid}, Asset {AssetGuid})", 
                                    recording.Name ?? string.Empty, recording.Guid, recording.AssetGuid);
                            }
                        }
                    }
                }

                return needsUpdate;
            }
        }

        /// <summary>
        /// Walks every slide of every scene; only action slides are refreshed.
        /// </summary>
        private void UpdateBackgroundImageLocations(IProject project)
        {
            foreach (IScene scene in project.GetAllScenes())
            {
                foreach (ISlide slide in scene.Slides)
                {
                    IActionSlide actionSlide = slide as IActionSlide;
                    if (actionSlide != null)
                    {
                        actionSlide.UpdateActionSubFrame();
                    }
                }
            }
        }

        /// <summary>
        /// Removes every recording whose asset GUID occurs more than once, including the first
        /// occurrence. For example, GUIDs A, B, A leave only B. A null collection is ignored.
        /// </summary>
        private void RemoveBrokenAssetLinks(IRecordings recordings)
        {
            if (recordings == null)
                return;

            List<Guid> usedGuids = new List<Guid>();
            List<Guid> dupes = new List<Guid>();

            // first see if they are duplicates
            foreach (IRecording recording in recordings)
            {
                if (usedGuids.Contains(recording.AssetGuid))
                {
                    // A GUID seen three or more times is still recorded only once as a duplicate.
                    if (!dupes.Contains(recording.AssetGuid))
                    {
                        dupes.Add(recording.AssetGuid);
                    }
                }
                else
                {
                    usedGuids.Add(recording.AssetGuid);
                }
            }

            // remove them from the collection
            recordings.RemoveAll(item => dupes.Contains(((IRecording)item).AssetGuid));
        }

        /// <summary>
        /// Rebuilds one recording's asset while holding the current project's recording editor,
        /// bound to this recording's file.
        /// </summary>
        private static void UpdateRecordingAsset(IRecording recording)
        {
            Zaldaren.Diagnostics.Loggers.Capture.LogInformation(
                "Assets for recording '{RecordingName}' are out of date, rebuilding (Recording {RecordingGuid}, Asset {AssetGuid})", 
                recording.Name ?? string.Empty, recording.Guid, recording.AssetGuid);

            object state = StoryFile.CurrentProject.RecordingEditor.BeginUsingEditor("Publish Command", recording);
            try
            {
                StoryFile.CurrentProject.UpdateForAsset(recording.AssetGuid);
            }
            finally
            {
                // Released in finally, so EditLock is freed even if the update throws.
                StoryFile.CurrentProject.RecordingEditor.EndUsingEditor(state);
            }
        }

        private void progressWorker_DoWork(object sender, Threading.IProgress progress, System.ComponentModel.DoWorkEventArgs args)
        {
            // Index order must match the arguments given to StartTask: recording first, then
            // editor.
            object[] parameters = (object[])args.Argument;
            IRecording recording = (IRecording)parameters[0];
            RecordingEditor editor = (RecordingEditor)parameters[1];

            // The editor is an IProgressReporter, and the proxy connects it to the worker's
            // progress while the rebuild runs.
            using (new ProgressReportingProxy(progress, editor, 0, 1, false, true))
            {
                UpdateRecordingAsset(recording);
            }
        }
    }
}
