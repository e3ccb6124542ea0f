/*
 * Creates a template project from separate 4:3 and 16:9 file paths.
 */
using ElbeLia.Packaging.Templates.Model;

namespace ElbeLia.Packaging.Templates.ViewModel;

internal interface IMultipleAspectRatioTemplateProjectFactory
{
    IMultipleAspectRatioTemplateProject Create(string fourByThreePath, string sixteenByNinePath);
}
