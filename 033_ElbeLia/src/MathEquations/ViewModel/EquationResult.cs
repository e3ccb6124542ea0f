/*
 * Pairs an equation's entered data with its render result.
 */
namespace ElbeLia.MathEquations.ViewModel
{
    public class EquationResult
    {
        public EquationData EquationData { get; set; }
        public EquationRenderResult RenderResult { get; set; }
    }
}
