/*
 * Adds name and gender text to a Metro combo box item for voices.
 */
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.TextToSpeech.View;

internal interface IVoiceComboBoxItem : IMetroComboBoxItem
{
    string Name { get; }
    string Gender { get; }
}
