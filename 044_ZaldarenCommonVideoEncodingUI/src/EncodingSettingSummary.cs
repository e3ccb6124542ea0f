/*
 * Holds the display values for one saved encoding preset: its name, frame size, video and audio
 * bit rates, and channel text. EncodingSettings fills these as combo box items, showing Name.
 */
using System.Text;
using System.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public class EncodingSettingSummary
    {
        #region Public Properties
        public string Name
        {
            get;
            set;
        }

        public Size Size
        {
            get;
            set;
        }

        public int VideoBitRate
        {
            get;
            set;
        }

        public int AudioBitRate
        {
            get;
            set;
        }

        public string AudioChannels
        {
            get;
            set;
        }

        #endregion
    }
}
