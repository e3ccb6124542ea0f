/*
 * Creates a disposable template file for a template id and an aspect ratio.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateFileFactory
    {
        ITemplateFile Create(string templateId, TemplateAspectRatio aspectRatio);
    }
}
