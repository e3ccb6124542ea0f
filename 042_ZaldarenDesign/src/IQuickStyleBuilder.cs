/*
 * Reports its style Guids and fills a given QuickStyleCollection.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design
{
    public interface IQuickStyleBuilder 
    {
        IEnumerable<Guid> StyleGuids { get; }
        void BuildQuickStyles(QuickStyleCollection collection);
    }
}
