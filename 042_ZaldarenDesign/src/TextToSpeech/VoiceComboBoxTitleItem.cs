/*
 * A heading row for the voice drop-down. It cannot be selected, is disabled, has no value, image,
 * warning or gender, and has a fixed height of 30. Title doubles as its Description and Name.
 */
using System.Drawing;

using Zaldaren.Design.TextToSpeech.View;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.TextToSpeech;

internal class VoiceComboBoxTitleItem : IVoiceComboBoxItem, IMetroComboBoxItem
{
    public object Value => null;

    public string Title { get; set; } = string.Empty;
    public string Description => Title;

    public string Warning => string.Empty;
    public bool CanSelect => false;
    public bool IsHeader => true;

    public bool IsEnabled => false;
    public Image Image => null;
    public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;
    public int ItemHeight => 30;

    public string Name => Title;

    // VoiceComboBoxTitleItem doesn't have a voice gender.
    public string Gender => string.Empty;
}
