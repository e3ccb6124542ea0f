/*
 * Names four text script categories: Latin, East Asian, complex script and symbol.
 */
namespace ElbeLia.Import.PowerPoint.Text;

public enum ScriptType
{
    Latin,
    EastAsian,
    ComplexScript,
    Symbol
}
