/*
 * Gathers theme font sets from the layouts of the default theme's master slides, skipping masters
 * whose Role is "Feedback". A cloned layout font set is dropped if Contains finds it among the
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
    internal sealed class TemplateFontsLoader
    {
        public ThemeFontsList LoadTemplateFonts(List<IThemeFonts> existingThemeFonts)
        {
            var result = new ThemeFontsList();
            var localExistingThemeFonts = existingThemeFonts == null? new List<IThemeFonts>() : existingThemeFonts.Select(tc => tc.Clone() as IThemeFonts).ToList();

            foreach (var masterSlide in ProjectProvider.Current.DefaultTheme.MasterSlides.Where(ms => ms.Role != "Feedback"))
            {
                var templateCounter = 1;
                foreach (var layout in masterSlide.GetAllLayouts())
                {
                    var contentThemeFont = layout.Fonts.Clone() as IThemeFonts;
                    var resultHasThemeFonts = result.OfType<IThemeFonts>().Select(tc => tc.Clone() as IThemeFonts).Contains(contentThemeFont);
                    var hasExistingThemeFont = localExistingThemeFonts.Contains(contentThemeFont);
                    if (resultHasThemeFonts || hasExistingThemeFont)
                    {
                        continue;
                    }

                    // The counter moves only when a set is kept. Example: with layouts A, A, B
                    // under master Blue, the result is Blue and Blue 2.
                    var counter = templateCounter == 1 ? string.Empty : $" {templateCounter}";

                    contentThemeFont.Name = $"{masterSlide.Name}{counter}";
                    result.Add(contentThemeFont);
                    templateCounter++;
                }
            }
            return result;
        }
    }
}
