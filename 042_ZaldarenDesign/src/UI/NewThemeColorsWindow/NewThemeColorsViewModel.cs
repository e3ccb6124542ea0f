using System.IO;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI.NewThemeColorsWindow;

/// <summary>
/// Saves theme colours as the new theme colours window does when it is confirmed: new colours go to
/// a file of their name in the user's theme colours folder and join the custom colours; edited
/// colours are written back to their file.
/// </summary>
public sealed class NewThemeColorsViewModel(IThemeColors colors, bool isEdit = false)
{
    public void SaveTheme()
    {
        if (isEdit)
        {
            if (!string.IsNullOrEmpty(colors.Filename))
            {
                colors.SaveToFile(colors.Filename);
            }

            colors.SendAnalyticsEvent(IThemeColors.Actions.Edited);
            return;
        }

        colors.Filename = Path.Combine(ThemesProvider.Current.UserThemeColorsPath, string.Concat(colors.Name.Split(Path.GetInvalidFileNameChars())) + ".xml");
        colors.SaveToFile(colors.Filename);
        ThemesProvider.Current.AddCustomColors(colors);
        ThemesProvider.Current.SortCustomColors();
        colors.SendAnalyticsEvent(IThemeColors.Actions.Created);
    }
}
