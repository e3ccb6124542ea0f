using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Serialization.Css.Transformers;

namespace Zaldaren.Tests.Bridgewater
{
    public class ColorSchemeCssTests
    {
        private sealed class Group : ICssColorGroup
        {
            public Group(string name, params bwColor[] colors) { Name = name; Colors = colors.ToList(); }
            public string Name { get; }
            public IList<bwColor> Colors { get; }
        }

        private sealed class Scheme : ICssColorScheme
        {
            public Scheme(string name, params ICssColorGroup[] groups) { Name = name; ColorGroups = groups.ToList(); }
            public string Name { get; }
            public IList<ICssColorGroup> ColorGroups { get; }
        }

        [Fact]
        public void DefaultTransformerWritesPageGradientFirstAndTranslucentFocusOutlineLast()
        {
            var page = new bwFill("0xFFFFFF");
            page.AddColorStop("0x000000", 100, 100);
            var scheme = new Scheme("skin",
                new Group("accessibility", new bwColor("focus_rect", new bwFill("0xFF0000", 50))),
                new Group("HTML", new bwColor("htmlpage_bg_color", page)));

            var css = new DefaultColorSchemeCssTransformer().Transform(scheme).Select(rule => rule.ToString()).ToList();

            Assert.Equal(new[]
            {
                ".cs-HTML{background:linear-gradient(90deg, #ffffff 0%, #000000 100%)}",
                "body.show-focus .tab-focus-box{border-color:rgba(255,0,0,0.5)}",
                ".skipnav{border-color:rgba(255,0,0,0.5)}"
            }, css);
        }

        [Fact]
        public void TransformersSetCheckboxBackgroundAndSkipMissingTimerAndFocusFills()
        {
            var scheme = new Scheme("skin",
                new Group("checkbox", new bwColor("bg", new bwFill("0x00FF00"))),
                new Group("timer", new bwColor("elapsed", new bwFill("0x0000FF"))),
                new Group("accessibility", new bwColor("focus_rect", null), new bwColor("focus_rect_secondary", new bwFill("0xFF0000"))));

            var css = new DefaultColorSchemeCssTransformer().Transform(scheme).Select(rule => rule.ToString()).ToList();
            var variables = new CssVariableTransformer().Transform(scheme).Select(rule => rule.ToString()).ToList();

            Assert.Contains(css, rule => rule.StartsWith(".cs-skin .cs-checkbox .cs-box{background:#00ff00"));
            Assert.Contains(css, rule => rule.StartsWith(".cs-skin .cs-elapsed stop:first-child"));
            Assert.DoesNotContain("focus", Assert.Single(variables));
        }
    }
}
