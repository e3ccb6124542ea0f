/*
 * Holds an import's outcome together with the slides it created. Both are set in the constructor,
 * and the properties return those same references.
 */
using System.Collections.Generic;
using Zaldaren.Design;

namespace ElbeLia.Import.StoryLine;

public sealed class SLImportResult
{
    private _ImportResult result = _ImportResult.failure;
    private List<ISlideBase> slidescreated;

    public SLImportResult(_ImportResult result, List<ISlideBase> slidescreated)
    {
        this.result = result;
        this.slidescreated = slidescreated;
    }


    public _ImportResult Result => result;

    public List<ISlideBase> SlidesCreated => slidescreated;
}
