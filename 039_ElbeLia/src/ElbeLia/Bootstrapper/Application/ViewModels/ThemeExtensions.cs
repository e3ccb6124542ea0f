/*
 * Copies a theme's brushes and its chosen logo and button skins into a resource dictionary, so
 * views bound to fixed keys pick up the theme.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal static class ThemeExtensions
    {
        public static void Apply(this ITheme theme, ResourceDictionary resources)
        {
            // Matches only properties whose declared type is Brush or a base of Brush; a property
            // declared as a Brush subclass is not copied.
            foreach (var property in theme.GetType().GetProperties().Where(
                property => property.PropertyType.IsAssignableFrom(typeof(Brush))))
            {
                resources[property.Name] = property.GetValue(theme);
            }

            // Aliases the resources named by the theme under fixed keys; those entries must
            // already be in the dictionary.
            resources["Logo"] = resources[theme.LogoResourceKey];
            resources["PrimaryButtonSkin"] = resources[theme.PrimaryButtonSkinResourceKey];
            resources["SecondaryButtonSkin"] = resources[theme.SecondaryButtonSkinResourceKey];
        }
    }
}
