using Zaldaren.Design;
using System;
using System.Collections.Generic;

namespace ElbeLia.SlideNumbers
{
    /// <summary>
    /// Creates lookups of slide number descriptions keyed by GUID.
    /// </summary>
    public interface ISlideNumberDescriptionLookupFactory
    {
        /// <summary>
        /// Descriptions are wrapped in Lazy so each text is built only when its GUID is first
        /// looked up.
        /// </summary>
        IReadOnlyDictionary<Guid, Lazy<string>> CreateLookup(ISlideBase slide);
    }
}
