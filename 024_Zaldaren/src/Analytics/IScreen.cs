/*
 * Describes one display by its pixel width, its pixel height and whether it is primary.
 */
namespace Zaldaren.Analytics
{
    public interface IScreen
    {
        int WidthPixels { get; }
        int HeightPixels { get; }
        bool Primary { get; }
    }
}
