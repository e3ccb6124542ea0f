using System.Windows.Forms;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Windows.Forms.Metro;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Capture.Forms.CaptureSettings
{
    /// <summary>
    /// The sound half of the options dialog: the sound sources of its two meters (the capture
    /// adapter's sound recorders) in the microphone and computer-sound combos.
    /// </summary>
    public sealed partial class ScreenRecordingOptionsDialog
    {
        /// <summary>
        /// Fills the combo with the recorder's sources of the kind (microphones, or the other
        /// sources for the computer's sound), each drawn with the recorder's level; the check box
        /// can be ticked only while there is a source to record.
        /// </summary>
        private void PopulateSoundSourcesVista(ISoundRecorder meter, CheckBox checkBox, MetroComboBox combo, bool mic)
        {
            var volume = new SoundRecorderVolume(meter, jtf);
            combo.Items.Clear();
            foreach (var device in jtf.Run(() => meter.GetSoundDevicesAsync()))
            {
                foreach (var source in jtf.Run(() => meter.GetSoundSourcesAsync(device)))
                {
                    if (source.IsMicrophone == mic)
                    {
                        combo.Items.Add(new RecordingSoundSource(volume, source, soundSourceBitmaps));
                    }
                }
            }
            checkBox.Enabled = combo.Items.Count > 0;
        }

        /// <summary>The recorder's volumes, read on the dialog's thread.</summary>
        private sealed partial class SoundRecorderVolume
        {
            public int MaxSpeakerVolume => jtf.Run(() => soundRecorder.GetMaxSpeakerVolumeAsync());

            public int CurrentSpeakerVolume => jtf.Run(() => soundRecorder.GetCurrentSpeakerVolumeAsync());

            public int MaxMicVolume => jtf.Run(() => soundRecorder.GetMaxMicVolumeAsync());

            public int CurrentMicVolume => jtf.Run(() => soundRecorder.GetCurrentMicVolumeAsync());
        }
    }
}
