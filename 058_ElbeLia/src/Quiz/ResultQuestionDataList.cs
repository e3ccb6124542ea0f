/*
 * Undoable collection of per-question result data that rebuilds each XML child as a
 * ResultQuestionData and supports lookup by question guid. It has empty, copy and XML
 * constructors.
 */
using Zaldaren;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Publish;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quiz
{
    [Serializable]
    public sealed class ResultQuestionDataList : HistoryCollectionBase<IResultQuestionData>, IResultQuestionDataList
    {
        public ResultQuestionDataList()
        {
        }

        public ResultQuestionDataList(ResultQuestionDataList other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public ResultQuestionDataList(XElement xelement, IXContext context) : base(xelement, context)
        {

        }
        
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
        private ResultQuestionDataList(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IResultQuestionData CreateChildItem(XElement xelement, IXContext context)
        {
            return new ResultQuestionData(xelement, context);
        }

        public IResultQuestionData GetDataFromId(Guid id)
        {
            // A linear scan that returns the first entry whose ID matches, or null when none does;
            // a later duplicate of the same guid is never returned.
            return this.FirstOrDefault(data => data.ID == id);
        }
    }
}
