/*
 * Holds display values for one encoding preset in a list. ToString returns Name, so the preset's
 * name is both its shown text and its searched text.
 */
using System.Drawing;

namespace Zaldaren.Video.Design;

public sealed class EncodingSettingSummary
{
    #region Public Properties

    public string Name { get; set; }

    public Size Size { get; set; }

    public int VideoBitRate { get; set; }

    public int AudioBitRate { get; set; }

    public string AudioChannels { get; set; }

    public string CustomText { get; set; }

    // used for overriding item
    public bool CanCustomize { get; set; }

    #endregion Public Properties

    #region Public Methods

    public override string ToString()
    {
        return Name;
    }

    #endregion Public Methods
}
