/*
 * Holds question identifiers as a history-tracked collection of strings. The identifiers come
 * either from XML child elements, where each element's text becomes one item, or from a list of
 * Guids. In the Guid case, each Guid is converted to its default string form while the
 * collection's write lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quiz
{
    [Serializable]    
    public sealed class LegacyQuestionIDs : HistoryCollectionBase<string>, IHistoryData, System.Runtime.Serialization.ISerializable
    {
        public LegacyQuestionIDs()
        {
        }

        public LegacyQuestionIDs(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Only the element's text content becomes the item, so attributes and nested markup on the
        /// child element are not kept.
        /// </summary>
        protected override string CreateChildItem(XElement xelement, IXContext context)
        {
            return xelement.Value;
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private LegacyQuestionIDs(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public LegacyQuestionIDs(IList<Guid> ids)
        {
            // The items are added while the write lock is held, and the using block releases the
            // lock even if the enumeration throws.
            using (WriteLock)
                AddRangeFromWriteLock(ids.Select(guid => guid.ToString()));
        }
    }
}
