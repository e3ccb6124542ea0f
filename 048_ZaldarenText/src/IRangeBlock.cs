/*
 * Block that also reports the Range it covers.
 */
namespace Zaldaren.Text {
    public interface IRangeBlock : IBlock {
        Range Range { get; }
    }
}
