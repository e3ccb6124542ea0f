/*
 * Produces the slide color groups sent to the player, but only for the unified player type. A
 * static two-level map from group id to color id holds one generator per color. Some generators
 * read the first fill color of a named group and color in the player color scheme, and others
 * return a fixed HTML color string. GenerateSlideColors walks the map and asks each generator for
 * its value against the given scheme. The map and the shared generators are built once, when the
 * type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Player;

namespace Zaldaren.Design.SlideColors
{
    internal sealed class SlideColorGenerator
    {
        public SlideColorGenerator(IPlayerService playerService)
        {
            this.playerService = playerService;
        }

        private readonly IPlayerService playerService;

        public IEnumerable<bwSlideColorGroup> GenerateSlideColors(IPlayerColorScheme scheme)
        {
            // Any other player type gets null rather than an empty sequence.
            if (playerService.PlayerFrameData.PlayerType != "unified")
            {
                return null;
            }

            // The projection is lazy. GetColorValue runs only when the caller enumerates the
            // colors, so a missing scheme color throws at that point, and every enumeration
            // recomputes the values.
            return Map
                .Select(grp => new bwSlideColorGroup()
                {
                    Id = grp.Key,
                    Colors = grp.Value.Select(clr => new bwSlideColor()
                    {
                        Id = clr.Key,
                        Value = clr.Value.GetColorValue(scheme)
                    })
                });
        }

        /// <summary>
        /// These shared generators are reused by several groups. They must be declared above Map
        /// because static initializers run in textual order, and GetMap reads them.
        /// </summary>
        private static readonly IColorGenerator BackgroundGenerator = MapToScheme("tabs", "panel_bg");
        private static readonly IColorGenerator DefaultTextGenerator = MapToScheme("listitem", "text");
        private static readonly IColorGenerator ActiveTextGenerator = MapToScheme("window", "text");

        /// <summary>
        /// Maps each group id, such as "window", to its color ids and generators.
        /// </summary>
        private static readonly IDictionary<string, IDictionary<string, IColorGenerator>> Map = GetMap();

        private static IDictionary<string, IDictionary<string, IColorGenerator>> GetMap()
        {
            return new Dictionary<string, IDictionary<string, IColorGenerator>>
            {
                {"window", GetWindowColors()},
                {"button", GetButtonColors()},
                {"text", GetTextColors()},
                {"select", GetSelectColors()},
                {"selectList", GetSelectListColors()},
                {"listitem", GetListItemColors()},
                {"scrollbar", GetScrollbarColors()},
                {"base", GetBaseColors()},
            };
        }

        /// <summary>
        /// Mixes scheme-mapped colors with fixed values such as a translucent black shadow.
        /// </summary>
        private static IDictionary<string, IColorGenerator> GetWindowColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"background", BackgroundGenerator},
                {"border", MapToScheme("base", "separator")},
                {"activeBorder", MapToScheme("searchinput", "icon")},
                {"shadow", MapAbsolute("rgba(0, 0, 0, 0.85)")},
                {"divider", MapAbsolute("#7A7A7A")},
            };
        }

        private static IDictionary<string, IColorGenerator> GetButtonColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"icon", DefaultTextGenerator},
                {"iconHover", MapToScheme("window", "btn_text")},
                {"border", MapAbsolute("#7A7A7A")},
                {"background", BackgroundGenerator},
            };
        }


        /// <summary>
        /// Default and active text reuse the same generators as the list item, scrollbar and button
        /// entries.
        /// </summary>
        private static IDictionary<string, IColorGenerator> GetTextColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"default", DefaultTextGenerator},
                {"active", ActiveTextGenerator},
            };
        }

        /// <summary>
        /// The open border follows the scheme's list item text color, while the border and
        /// background are fixed.
        /// </summary>
        private static IDictionary<string, IColorGenerator> GetSelectColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"border", MapAbsolute("#7A7A7A")},
                {"background", MapAbsolute("rgba(255, 255, 255, 0.06)")},
                {"openBorder", DefaultTextGenerator},
            };
        }

        private static IDictionary<string, IColorGenerator> GetSelectListColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"border", MapAbsolute("#505050")},
                {"background", BackgroundGenerator},
            };
        }

        private static IDictionary<string, IColorGenerator> GetListItemColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"selectedBorder", ActiveTextGenerator},
            };
        }

        private static IDictionary<string, IColorGenerator> GetScrollbarColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"thumbBackground", DefaultTextGenerator},
            };
        }

        private static IDictionary<string, IColorGenerator> GetBaseColors()
        {
            return new Dictionary<string, IColorGenerator>
            {
                {"accent", MapToScheme("base", "brandhighlight")},
            };
        }

        /// <summary>
        /// Creates a generator that looks the color up in whichever scheme is passed later, by
        /// group and color name.
        /// </summary>
        private static IColorGenerator MapToScheme(string groupName, string colorName)
        {
            return new SchemeMappedColorGenerator(groupName, colorName);
        }

        /// <summary>
        /// Creates a generator that returns the given string as is.
        /// </summary>
        private static IColorGenerator MapAbsolute(string htmlColor)
        {
            return new AbsoluteColorGenerator(htmlColor);
        }

        private sealed class SchemeMappedColorGenerator : IColorGenerator
        {
            public SchemeMappedColorGenerator(string groupName, string colorName)
            {
                this.groupName = groupName;
                this.colorName = colorName;
            }

            private readonly string groupName;
            private readonly string colorName;

            public string GetColorValue(IPlayerColorScheme scheme)
            {
                // Takes the first color of the fill. The result is null when the group, the color
                // or any fill color is missing.
                var color = scheme
                    .FindGroup(groupName)
                    ?.FindColor(colorName)
                    ?.Fill
                    .Colors
                    .FirstOrDefault();
                if (color == null)
                {
                    // The message names the lookup as group.color, for example "tabs.panel_bg".
                    throw new Exception($"Could not find color {groupName}.{colorName} in color scheme");
                }

                // Returns the color's RGB value in HTML notation.
                return color.RGB.ToHtml();
            }
        }

        private sealed class AbsoluteColorGenerator : IColorGenerator
        {
            public AbsoluteColorGenerator(string htmlColorValue)
            {
                this.htmlColorValue = htmlColorValue;
            }

            private readonly string htmlColorValue;

            /// <summary>
            /// Ignores the scheme and always returns the fixed value.
            /// </summary>
            public string GetColorValue(IPlayerColorScheme scheme)
            {
                return htmlColorValue;
            }
        }

        /// <summary>
        /// The lookup contract that the map's values implement, so fixed and scheme-based colors
        /// can sit side by side.
        /// </summary>
        private interface IColorGenerator
        {
            string GetColorValue(IPlayerColorScheme scheme);
        }
    }
}
