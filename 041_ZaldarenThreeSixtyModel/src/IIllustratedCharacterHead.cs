/*
 * An illustrated character part that carries an expression.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IIllustratedCharacterHead : IIllustratedCharacterPart
    {
        IllustratedCharacterExpression Expression { get; }
    }
}
