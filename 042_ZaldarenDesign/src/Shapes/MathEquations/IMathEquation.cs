/*
 * Equation shape holding markup, its markup language and a long description. It can be set up from
 * SVG text, or replaced by a new equation built from SVG.
 */
using Zaldaren.Design.Ai;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes.MathEquations
{
    public interface IMathEquation : IShape, IShapeInitializesFromAsset
    {
        string MarkupLanguage { get; set; }

        string Markup { get; set; }

        string LongDescription { get; set; }

        void InitializeFromSvg(ISlideBase slide, string svgText);

        IMathEquation ReplaceWithSvg(string svgText);

    }
}
