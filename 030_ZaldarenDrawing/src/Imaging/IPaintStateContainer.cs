/*
 * Answers whether a given PaintState value is held by the container.
 */
namespace Zaldaren.Drawing.Imaging
{
    public interface IPaintStateContainer
    {
        bool Contains(PaintState state);
    }
}
