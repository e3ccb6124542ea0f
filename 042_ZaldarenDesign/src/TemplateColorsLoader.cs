/*
 * Gathers theme color sets from the layouts of the default theme's master slides, skipping masters
 * whose Role is "Feedback". A cloned layout color set is dropped if Contains finds it among the
 * sets already gathered or the caller's existing sets, so the type's equality decides duplicates;
 * a null existing list counts as empty. Within each master, the first kept set takes the master's
 * name and later ones get " 2", " 3" and so on.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design
{
    internal class TemplateColorsLoader
    {
        public ThemeColorsList LoadTemplateColors(List<IThemeColors> existingThemeColors)
        {
            var result = new ThemeColorsList();
            var localExistingThemeColors = existingThemeColors == null? new List<IThemeColors>() : existingThemeColors.Select(tc => tc.Clone() as IThemeColors).ToList();

            foreach (var masterSlide in ProjectProvider.Current.DefaultTheme.MasterSlides.Where(ms => ms.Role != "Feedback"))
            {
                var templateCounter = 1;
                foreach (var layout in masterSlide.GetAllLayouts())
                {
                    var layoutThemeColors = layout.Colors.Clone() as IThemeColors;
                    var resultHasThemeColors = result.OfType<IThemeColors>().Select(tc => tc.Clone() as IThemeColors).Contains(layoutThemeColors);

                    var hasExistingThemeColors = localExistingThemeColors.Contains(layoutThemeColors);
                    if (resultHasThemeColors || hasExistingThemeColors)
                    {
                        continue;
                    }

                    // Example: a master named Blue with three layouts, where the second repeats
                    // the first's colors, yields Blue and Blue 2. Skipped layouts do not advance
                    // the counter.
                    var sequenceName = templateCounter == 1 ? string.Empty : $" {templateCounter}";
                    layoutThemeColors.Name = $"{masterSlide.Name}{sequenceName}";
                    result.Add(layoutThemeColors);
                    templateCounter++;
                }
            }
            return result;
        }
    }
}
