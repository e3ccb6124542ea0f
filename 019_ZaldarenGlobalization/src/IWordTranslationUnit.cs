/*
 * The Word export view of a unit: source RTF to read, target RTF that can only be written, the
 * parent's display name, and hyperlinks to read and fix.
 */
using System.Collections.Generic;

namespace Zaldaren.Globalization
{
    public interface IWordTranslationUnit: IXliffTranslationUnit
    {
        string SourceRtf { get; }
        string TargetRtf { set; }
        string ParentDisplayName { get; }
        
        IList<WordHyperLink> GetWordHyperlinks();

        void FixHyperLinks(IList<WordHyperLink> hyperlinks);
    }
}
