using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// The button that offers an AI feature (its sparkle image left of the text): a Metro button that
/// sizes itself to its image and text.
/// </summary>
public class AiMetroButton : MetroButton
{
    public AiMetroButton()
    {
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        TextImageRelation = TextImageRelation.ImageBeforeText;
    }
}
