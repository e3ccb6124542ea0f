/*
 * Implements IQuickStyleLookup over a QuickStyles collection: LookupByGuid returns whatever the
 * collection's Guid indexer returns for that key.
 */
using System;

using Zaldaren.Design;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class QuickStyleLookup : IQuickStyleLookup
    {
        private readonly QuickStyles quickStylesCollection;

        internal QuickStyleLookup(QuickStyles quickStylesCollection)
        {
            this.quickStylesCollection = quickStylesCollection;
        }

        public IQuickStyle LookupByGuid(Guid guid) => this.quickStylesCollection[guid];
    }
}
