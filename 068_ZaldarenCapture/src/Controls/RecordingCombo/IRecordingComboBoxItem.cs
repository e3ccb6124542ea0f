using System.Drawing;
namespace Zaldaren.Capture.Controls.RecordingCombo;

/// <summary>
/// Represents a recording item that has been selected. Can be used to record microphone, infrared, etc.
/// </summary>
public interface IRecordingComboBoxItem
{
    /// <summary>
    /// The text display for the device
    /// </summary>
    string Text { get; }

    /// <summary>
    /// Tells the Device to draw the selected item
    /// </summary>
    void PaintSelectedItem(Graphics g, Rectangle contentRect);

    /// <summary>
    /// Tells the device to perform the action required on selection
    /// </summary>
    void PerformAction();
}
