using Zaldaren.Design.UI.PlayerTemplate;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// The misc tab of the player properties, holding the preview and the Other tab.
    /// </summary>
    public interface IPlayerMiscTab : IBasePlayerPropertiesTab
    {
        PlayerTemplatePreview PreviewTab { get; set; }

        PlayerOtherTab OtherTab { get; }

        /// <summary>
        /// Lets the host show or hide this tab without reaching into the control itself.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Indicates that the overall template is chromeless (none), which means the layout tab is not enabled
        /// and all layout settings are turned off.
        /// </summary>
        void SetChromeless(bool chromeless);
    }
}
