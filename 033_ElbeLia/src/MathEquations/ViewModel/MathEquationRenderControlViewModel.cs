/*
 * Holds the markup, markup language, default color and latest render result for an equation render
 * control. Every setter goes through SetField, and MathEquationViewModel watches for RenderResult
 * changes.
 */
using System.Drawing;
using Zaldaren.Design;
using ElbeLia.Internal;

namespace ElbeLia.MathEquations.ViewModel
{
    internal class MathEquationRenderControlViewModel : BrowserControlViewModelBase
    {
        private string markup = string.Empty;
        private string markupLanguage = "latex";
        private ThemeColor defaultColor = ThemeColor.FromColor(Color.Black, 100000);
        /// <summary>
        /// Starts invalid with empty SVG, so inserting stays disabled until a valid render is
        /// assigned.
        /// </summary>
        private EquationRenderResult renderResult = new() { IsValid = false, Svg = string.Empty };

        public string MarkupLanguage
        {
            get => markupLanguage;
            set => SetField(ref markupLanguage, value);
        }

        public string Markup
        {
            get => markup;
            set => SetField(ref markup, value);
        }

        public ThemeColor DefaultColor
        {
            get => defaultColor;
            set => SetField(ref defaultColor, value);
        }

        public EquationRenderResult RenderResult
        {
            get => renderResult;
            set => SetField(ref renderResult, value);
        }

        /// <summary>
        /// Left empty, so page load failures are not counted.
        /// </summary>
        protected override void IncrementPageLoadFailedCount()
        {
            //lets not over complicate this
        }
    }
}
