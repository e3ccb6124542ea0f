/*
 * Render outcome: SVG text and whether the markup rendered validly.
 */
namespace ElbeLia.MathEquations.ViewModel
{
    public class EquationRenderResult
    {
        public string Svg { get; set; }
        public bool IsValid { get; set; }
    }
}
