/*
 * Keeps a history-tracked collection of question Guids. It can be built from a legacy list of Guid
 * strings and is written back out in that legacy XML form.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using System;
namespace ElbeLia.Quiz;

[Serializable]
public sealed class QuestionIDs : HistoryCollectionBase<Guid>
{
    #region Constructors

    public QuestionIDs() : base()
    {
    }

    public QuestionIDs(LegacyQuestionIDs legacyQuestionIds) : base()
    {
        // The range is added while the write lock is held; each string goes through new
        // Guid(string), which throws FormatException on text that is not a valid Guid.
        using (WriteLock)
            AddRangeFromWriteLock(legacyQuestionIds.Select(guidString => new Guid(guidString)));
    }

    public QuestionIDs(QuestionIDs other, CopyOptions copyOptions) : base(other, copyOptions)
    {

    }

    public QuestionIDs(XElement xelement, IXContext context) : base(xelement, context)
    {
    }
    #endregion

    #region ISerializable Members

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
    private QuestionIDs(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Reading parses each child element's text as a Guid, while writing copies the items into a
    /// LegacyQuestionIDs and lets that class build the element.
    /// </summary>
    protected override Guid CreateChildItem(XElement xelement, IXContext context) => new(xelement.Value);

    public override XElement CreateXElement(IXWriter writer, XName name) => new LegacyQuestionIDs(this.ToList()).CreateXElement(writer, name);

    #endregion
}
