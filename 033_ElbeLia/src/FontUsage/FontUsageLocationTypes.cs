/*
 * Gives the localized labels for location kinds. Notes, Player and Shape come from the shared
 * design resources and Theme and TextStyle from this app's resources; the Player label has its
 * mnemonic marker stripped.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.FontUsage;

internal static class FontUsageLocationTypes
{
    public static string Notes
    {
        get { return Zaldaren.Design.Properties.Resources.Notes; }
    }

    public static string Player
    {
        get { return Zaldaren.Design.Properties.Resources.Player.StripMnemonic(); }
    }

    public static string Shape
    {
        get { return Zaldaren.Design.Properties.Resources.Shape; }
    }

    public static string Theme
    {
        get { return Resources.FontUsageLocationTheme; }
    }

    public static string TextStyle
    {
        get { return Resources.FontUsageLocationTextStyle; }
    }
}
