/*
 * A combo item whose size comes from a window the user picks. It hides the recording controls and
 * the picker form, shows an application picker modally, copies the chosen rectangle, window handle
 * and application name onto the form, then shows both again.
 */
using Zaldaren.Capture.Properties;
using System.Windows.Forms;

namespace Zaldaren.Capture.Forms.ScreenRegion;

internal sealed class RecordingDimensionFromApplication(RecordingControls controls, RecordingRegionPicker form) : RecordingDimension(form, Properties.Resources.SelectAWindow, 0, 0)
{
    private readonly RecordingControls controls = controls;
    private readonly RecordingRegionPicker form = form;

    public override void PerformAction()
    {
        SetOwnerVisible(false);

        using var picker = new ApplicationPicker(form);
        picker.ShowDialog(form);

        Bounds = picker.SelectedRectangle;
        form.SelectedWindow = picker.SelectedWindow;
        form.ApplicationName = picker.ApplicationName;

        SetOwnerVisible(true);
    }

    private void SetOwnerVisible(bool visible)
    {
        controls.Visible = visible;
        form.Visible = visible;
    }
}
