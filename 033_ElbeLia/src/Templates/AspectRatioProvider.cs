/*
 * Picks a template aspect ratio by passing the project's size to the content-library best-match
 * helper.
 */
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Templates;

internal sealed class AspectRatioProvider : IAspectRatioProvider
{
    public TemplateAspectRatio GetAspectRatio(IProject project) =>
        AspectRatioHelper.GetBestContentLibraryAspectRatio(project.Size);
}
