/*
 * Link data: an identifying Guid plus the target the hyperlink points to.
 */
using System;

namespace Zaldaren.Globalization
{
    public interface IHyperlinkData
    {
        Guid Guid { get; }
        string HyperlinkTarget { get; }
    }
}
