/*
 * String constants naming video editor commands for analytics; ten toolbar commands share a
 * "Toolbar." prefix, and the four playback and view commands use bare names.
 */
namespace Zaldaren.Analytics
{
    public static class VideoEditorAnalyticsCommands
    {
        public const string ToolbarTrim = "Toolbar.Trim";
        public const string ToolbarCrop = "Toolbar.Crop";
        public const string ToolbarVolume = "Toolbar.Volume";
        public const string ToolbarBrightness = "Toolbar.Brightness";
        public const string ToolbarContrast = "Toolbar.Contrast";
        public const string ToolbarInsertLogo = "Toolbar.InsertLogo";
        public const string ToolbarRemoveLogo = "Toolbar.RemoveLogo";
        public const string ToolbarLogoTransparency = "Toolbar.LogoTransparency";
        public const string ToolbarChangeVideo = "Toolbar.ChangeVideo";
        public const string ToolbarResetVideo = "Toolbar.ResetVideo";
        /// <summary>
        /// Play, Pause, Stop and Zoom carry no prefix, so a match on "Toolbar." leaves them out.
        /// </summary>
        public const string Play = "Play";
        public const string Pause = "Pause";
        public const string Stop = "Stop";
        public const string Zoom = "Zoom";
    }
}
