/*
 * Holds the publish output folder as a settable string.
 */
namespace Zaldaren.Design.Publish
{
    public interface IPublishOutputFolder
    {
        string Folder { get; set; }
    }
}
