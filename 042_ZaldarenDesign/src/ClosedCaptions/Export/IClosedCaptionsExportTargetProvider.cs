/*
 * Lists the caption export targets of a project for one language; HasTargets gives only a yes or
 * no.
 */
using Zaldaren.Translation;
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions.Export
{
    public interface IClosedCaptionsExportTargetProvider
    {
        IReadOnlyList<ClosedCaptionsExportTarget> GetTargets(IProject project, ILanguage language);
        bool HasTargets(IProject project, ILanguage language);
    }
}
