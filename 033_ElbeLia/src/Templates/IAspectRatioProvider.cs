/*
 * Determines the template aspect ratio for a given project.
 */
namespace ElbeLia.Templates;

using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;

internal interface IAspectRatioProvider
{
    TemplateAspectRatio GetAspectRatio(IProject presentation);
}
