/*
 * Adapts a recording sound source into a recording combo box item by passing the volume provider,
 * source and bitmaps unchanged to the base class. Choosing it in the combo does nothing here.
 */
using Zaldaren.Capture.Controls.RecordingCombo;
using Zaldaren.Capture.Model;
using Zaldaren.Capture.Recording;
using IVolumeProvider = Zaldaren.Capture.Recording.IVolumeProvider;

namespace Zaldaren.Capture.Forms.ScreenRegion;

public sealed class RecordingControlsSoundSource(
    IVolumeProvider volumeProvider,
    SoundSource source,
    RecordingSoundSourceBitmaps soundSourceBitmaps)
    : RecordingSoundSource(volumeProvider, source, soundSourceBitmaps), IRecordingComboBoxItem
{
    public void PerformAction()
    {
    }
}
