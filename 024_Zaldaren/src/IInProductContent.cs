/*
 * Turns InProductContentId values into URL strings, with an optional EU-variant flag, a string
 * dictionary of parameters or a tld string, and opens help links by string id or content id.
 */
using System.Collections.Generic;

namespace Zaldaren
{
    public interface IInProductContent
    {
        string ProductCode { get; }

        string GetUrl(InProductContentId contentId, bool checkForEuVariant = false);

        string GetUrl(InProductContentId contentId, Dictionary<string, string> parameters);

        bool OpenHelpLink(string helpId);

        /// <summary>
        /// Because contentId is nullable here, a caller may pass parameters without a content id.
        /// </summary>
        bool OpenHelpLink(InProductContentId? contentId, Dictionary<string, string> parameters = null);

        string GetMinorVersionedUrl(InProductContentId contentId);

        string GetMinorVersionedUrl(InProductContentId contentId, string tld);
    }
}
