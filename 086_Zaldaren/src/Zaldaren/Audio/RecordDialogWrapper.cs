/*
 * Runs one modal recording session and turns its result into an AudioListItem. DoRecord prepares
 * the file properties, creates the shared RecordingForm through Init and shows it. On OK it saves
 * the recording, converts it to MP3 and wraps the single converted file. UnInit runs in a finally
 * block, so the static form exists only for the duration of one call. While the form is open, its
 * edit request goes through RecorderformDoEditAudio into the audio editor and then back into the
 * form's pod.
 */
using System.Collections.Generic;
using System.IO;
using Zaldaren.Audio.DataModel.Design;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.Audio.Dialogs;
using Zaldaren.Audio.Properties;

namespace Zaldaren.Audio
{
    public sealed class RecordDialogWrapper
    {
        /// <summary>
        /// Shared by DoRecord and the edit handler; it is null outside a DoRecord call because
        /// UnInit clears it.
        /// </summary>
        public static RecordingForm recorderform = null;
        /// <summary>
        /// Both static settings are overwritten from the caller's values at the start of each
        /// DoRecord; the ref parameters themselves are not assigned back.
        /// </summary>
        public static string audioSettings = string.Empty;
        public static string defaultAudioSettings = string.Empty;

        /// <summary>
        /// Idempotent: a second call while a form exists keeps that form and does not attach the
        /// edit handler twice.
        /// </summary>
        public static void Init()
        {
            if (recorderform != null)
                return;
            recorderform = new RecordingForm();
            recorderform.DoEditAudio += new AudioDoEditEventHandler(RecorderformDoEditAudio);
        }

        /// <summary>
        /// Calls Stop before disposing, then clears the field so the next Init builds a fresh form.
        /// </summary>
        public static void UnInit()
        {
            if (recorderform == null)
                return;
            // do uninit recorder form
            recorderform.Stop();
            recorderform.Dispose();
            recorderform = null;
        }

        /// <summary>
        /// Returns true only when the dialog closed with OK, a non-empty recording file existed and
        /// conversion produced exactly one file; otherwise audioListItem stays null. notes is
        /// updated on both OK and cancel.
        /// </summary>
        public static bool DoRecord(string tempFolder, out AudioListItem audioListItem, 
            System.Windows.Forms.Form owernerform, 
            ref string audiosettings, 
            ref string defaultstate,
            ref string notes,
            bool showNotes,
            string filter = "", 
            string initialdir = "",
            string validfiletypes="")
        {
            bool result = false;
            audioListItem = null;
            IAudioProperties props = AudioProperties.Create();
            // An empty tempFolder takes its name from AudioConversion.NextRecording(); otherwise
            // the file is a new GUID in braces ("B" format) plus the WAV extension, placed inside
            // tempFolder.
            props.Filename = tempFolder.Length == 0 ? AudioConversion.NextRecording() : System.IO.Path.Combine(tempFolder, System.Guid.NewGuid().ToString("B") + AudioDefaultsSettings.FileExtentionWav);
            audioSettings = audiosettings;
            defaultAudioSettings = defaultstate;
            Init();

            try
            {
                recorderform.Props = props;
                recorderform.CanEditFromRecordForm = true;
                recorderform.ShowConfirmations = true;
                recorderform.Notes = notes;
                recorderform.ShowNotes = showNotes;

                // Empty optional arguments leave the pod's existing InitialDir, OpenFilter and
                // ValidFileTypes unchanged.
                if (initialdir != string.Empty)
                    recorderform.AudioPod.InitialDir = initialdir;
                if (filter != string.Empty)
                    recorderform.AudioPod.OpenFilter = filter;
                if (validfiletypes != string.Empty)
                    recorderform.AudioPod.ValidFileTypes = validfiletypes;
                // TempFolder is set even when empty; the edit handler later passes this value to
                // the editor.
                recorderform.AudioPod.TempFolder = tempFolder;

                if (recorderform.ShowDialog(owernerform) == System.Windows.Forms.DialogResult.OK)
                {
                    notes = recorderform.Notes;
                    // The form is stopped before the existence and length checks below read the
                    // pod's file.
                    recorderform.Stop();

                    List<AudioListItem> finalfiles = null;
                    // A missing file or zero-length audio skips saving and conversion, which
                    // leaves finalfiles null and the result false.
                    if (File.Exists(recorderform.AudioPod.Filename) && recorderform.AudioPod.AudioLengthInMilliseconds() > 0)
                    {
                        recorderform.AudioPod.SaveAs(props);
                        finalfiles = AudioProgress.ConvertPcmWavFileToMp3(props.Filename, tempFolder);
                    }
                    // Temporary recording data is cleared whether or not conversion ran.
                    recorderform.AudioPod.ClearRecordingTemp();
                    if (finalfiles != null && finalfiles.Count == 1)
                    {
                        // A source path under the recording's folder means the audio was recorded
                        // here rather than imported, so a status label replaces the path as the
                        // displayed original name.
                        finalfiles[0].OriginalFileName = 
                            recorderform.AudioPod.OriginalFileName.Contains(System.IO.Path.GetDirectoryName(props.Filename), System.StringComparison.OrdinalIgnoreCase)
                            ? Properties.Resources.StatusRecording
                            : recorderform.AudioPod.OriginalFileName;
                        // The returned item is a new object built from the first converted file's
                        // PCM path, with its original name and MP3 path copied over.
                        audioListItem = new AudioListItem(finalfiles[0].PcmWaveFileName)
                        {
                            OriginalFileName = finalfiles[0].OriginalFileName,
                            Mp3FilePath = finalfiles[0].Mp3FilePath,
                            PcmWaveFileName = finalfiles[0].PcmWaveFileName
                        };
                        result = true;
                    }

                }
                else
                {
                    // Any dialog result other than OK stops the form and returns its notes, but
                    // nothing is saved.
                    recorderform.Stop();
                    notes = recorderform.Notes;
                }
            }
            finally
            {
                // Runs even if saving or conversion throws, so the shared form does not outlive
                // the call.
                UnInit();
            }
            return result;
        }

        /// <summary>
        /// Handles the form's edit request by opening the editor on the file with the pod's temp
        /// folder. The pod reloads a file only if the editor reports success and gives a non-empty
        /// PCM path; the edited output is not used here.
        /// </summary>
        private static void RecorderformDoEditAudio(string filename)
        {
            string pcm = "";
            string edited = "";
            if (AudioEditorForm.Edit(recorderform.AudioPod.TempFolder, filename, ref pcm, ref edited))
                if (pcm.Length > 0)
                    recorderform.AudioPod.OpenFile(ref pcm);
        }
    }
}
