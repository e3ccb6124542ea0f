/*
 * Plain data holder for an equation's markup, its markup language, two descriptions and a default
 * color.
 */
using Zaldaren.Design;

namespace ElbeLia.MathEquations.ViewModel;

public class EquationData
{
    public string Markup { get; set; }
    public string MarkupLanguage { get; set; }
    public string ShortDescription { get; set; }
    public string LongDescription { get; set; }
    public ThemeColor DefaultColor { get; set; }
}
