/*
 * Renders the metadata of the review item with the given id to a byte array.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IReviewItemMetaRenderer
    {
        byte[] Render(string reviewItemId);
    }
}
