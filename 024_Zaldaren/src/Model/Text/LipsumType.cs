/*
 * Picks the unit a lorem ipsum length is counted in: characters, words or paragraphs.
 */
namespace Zaldaren.Model.Text;

public enum LipsumType
{
    Characters,
    Words,
    Paragraphs
}
