/*
 * String keys that name the video player control colors: accent, icon and icon hover, background,
 * seek bar, panel, hover border, volume thumb and select box. The key text differs from some
 * constant names; for example, SeekBackgroundColor is "seekBgColor" and PanelBackgroundColor is
 * "panelBg". Match on the constant, not on a guess from its name.
 */
namespace Zaldaren.Design.Video.ControlStyling
{
    public static class VideoPlayerColorKeys
    {
        public const string AccentColor = "accentColor";
        public const string IconColor = "iconColor";
        public const string IconHoverColor = "iconHoverColor";
        public const string BackgroundColor = "backgroundColor";
        public const string SeekBackgroundColor = "seekBgColor";
        public const string SeekLoadedColor = "seekLoadedColor";
        public const string PanelBackgroundColor = "panelBg";
        public const string PanelBorderColor = "panelBorder";
        public const string PanelTextColor = "panelText";
        public const string HoverBorderColor = "hoverBorderColor";
        public const string VolumeThumbColor = "volumeThumb";
        public const string SelectBackgroundColor = "selectBg";
        public const string SelectBorderColor = "selectBorder";
    }
}
