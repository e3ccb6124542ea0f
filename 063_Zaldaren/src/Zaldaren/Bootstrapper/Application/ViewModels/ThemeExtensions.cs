/*
 * Copies a theme into a resource dictionary: each public property whose type can hold a Brush is
 * stored under its property name, and Logo plus the two button-skin keys are aliased to resources
 * the theme names.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal static class ThemeExtensions
    {
        public static void Apply(this ITheme theme, ResourceDictionary resources)
        {
            var brushProperties = theme.GetType()
                .GetProperties()
                .Where(property => property.PropertyType.IsAssignableFrom(typeof(Brush)));

            foreach (var property in brushProperties)
            {
                resources[property.Name] = property.GetValue(theme);
            }

            // These keys are looked up in the same dictionary, so those entries must be present
            // before Apply runs; with DefaultTheme, Logo becomes the ZaldarenThreeSixtyLogo entry.
            resources["Logo"] = resources[theme.LogoResourceKey];
            resources["PrimaryButtonSkin"] = resources[theme.PrimaryButtonSkinResourceKey];
            resources["SecondaryButtonSkin"] = resources[theme.SecondaryButtonSkinResourceKey];
        }
    }
}
