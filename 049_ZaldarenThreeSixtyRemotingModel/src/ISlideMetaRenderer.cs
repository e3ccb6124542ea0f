/*
 * Renders the metadata of one slide, chosen by template id and slide id, to bytes.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ISlideMetaRenderer
    {
        byte[] Render(string templateId, string slideId);
    }
}
