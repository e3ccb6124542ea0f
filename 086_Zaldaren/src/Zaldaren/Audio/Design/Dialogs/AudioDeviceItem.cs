namespace Zaldaren.Audio.Design.Dialogs;

/// <summary>
///  An audio device entry shown in a device list.
/// </summary>
public sealed class AudioDeviceItem
{
 public AudioDeviceItem(string text, int value)
 {
  Text = text;
  // Value -1 marks the "same as system" entry, and real devices use their list position.
  Value = value;
 }

 /// <summary>
 ///  Gets or sets the device name.
 /// </summary>
 public string Text { get; set; }

 /// <summary>
 ///  Gets or sets the device index.
 /// </summary>
 public int Value { get; set; }

 public override string ToString()
 {
  return Text;
 }
}
