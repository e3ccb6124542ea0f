using System.ComponentModel;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies where an embedded Flash object is shown.
    /// </summary>
    internal enum FlashObjectContainerType
    {
        /// <summary>
        /// No valid container.
        /// </summary>
        [Description("")]
        Invalid = 0,
        /// <summary>
        /// Shown inside the player.
        /// </summary>
        [Description("inplayer")]
        InPlayer = 1,
        /// <summary>
        /// Shown in a new window.
        /// </summary>
        [Description("newvideowindow")]
        NewWindow = 2
    }
}
