/*
 * Combo-box entry that wraps a voice as an always-selectable, enabled, non-header item whose
 * displayed text is the voice name followed by its gender in parentheses.
 */
using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Design.TextToSpeech.View;

[ToolboxItem(false)]
internal sealed class VoiceComboBoxItem : IVoiceComboBoxItem
{
    public object Value => Voice;

    public string Description => ToString();

    public string Warning => string.Empty;

    public bool CanSelect => true;

    public bool IsHeader => false;

    public bool IsEnabled => true;

    public Image? Image => null;

    public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

    public int ItemHeight => 24;

    public string Name => Voice.Name;

    public string Gender
    {
        get
        {
            // The gender string is used as a resource key; when no non-empty localized text
            // exists, the raw value is shown, so "Female" becomes "(Female)".
            string? text = Design.Properties.Resources.ResourceManager.GetString(Voice.Gender);
            if (string.IsNullOrEmpty(text))
            {
                text = Voice.Gender;
            }
            return "(" + text + ")";
        }
    }

    private IVoice Voice { get; }

    public VoiceComboBoxItem(IVoice voice)
    {
        Voice = voice;
    }

    public override string ToString()
    {
        return Name + " " + Gender;
    }
}
