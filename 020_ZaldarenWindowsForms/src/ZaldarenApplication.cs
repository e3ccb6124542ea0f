using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// What the toolkit knows of the running program: its main form, its icons and images, its
    /// folder, its tooltip provider and a few look settings. The program fills these at start;
    /// until then they hold their defaults (no form, no icons).
    /// </summary>
    public static partial class ZaldarenApplication
    {
        /// <summary>The program's main window; owner of its dialogs and shortcut listeners.</summary>
        public static Form MainForm { get; set; }

        /// <summary>The program's icon, shown by its forms.</summary>
        public static Icon Icon { get; set; }

        /// <summary>The icon of the application itself (taskbar, other windows of the program).</summary>
        public static Icon AppIcon { get; set; }

        /// <summary>The program's image at 16 and 128 pixels.</summary>
        public static Image Icon16 { get; set; }

        public static Image Icon128 { get; set; }

        /// <summary>The image of the program's document files at several sizes.</summary>
        public static Image Doc16 { get; set; }

        public static Image Doc32 { get; set; }

        public static Image Doc64 { get; set; }

        public static Image Doc14x18 { get; set; }

        /// <summary>The text of the end user licence agreement.</summary>
        public static string EULA { get; set; }

        /// <summary>Whether the caption shows the beta button, and where it leads.</summary>
        public static bool ShowBetaButton { get; set; }

        public static string BetaButtonLink { get; set; }

        /// <summary>The colour of the program's headers.</summary>
        public static Color HeaderThemeColor { get; set; } = SystemColors.ActiveCaption;

        /// <summary>The colour of dark text (tooltips on light backgrounds).</summary>
        public static System.Windows.Media.Color DarkTextColor { get => WpfColors.DarkText; set => WpfColors.DarkText = value; }

        /// <summary>Holds the WPF colour apart, so the class loads where WPF is absent (Mono).</summary>
        private static class WpfColors
        {
            public static System.Windows.Media.Color DarkText = System.Windows.Media.Color.FromRgb(0x33, 0x33, 0x33);
        }

        /// <summary>Whether the splash screen shows the start-up steps.</summary>
        public static bool DisplaySplashStatus { get; set; } = true;

        /// <summary>Whether the toolkit runs inside a designer.</summary>
        public static bool DesignMode { get; set; }

        /// <summary>The folder the program was started from.</summary>
        public static string StartupPath => Application.StartupPath;

        /// <summary>Shows the toolkit's tooltips.</summary>
        public static IToolTipProvider ToolTipProvider { get; set; }

        /// <summary>Gives a control its tooltip through the tooltip provider, if there is one.</summary>
        public static void SetToolTip(Control control, string toolTip, bool showF1)
        {
            ToolTipProvider?.SetToolTip(control, toolTip, showF1);
        }
    }
}
