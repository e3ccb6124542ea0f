/*
 * Holds a bank's slide questions in a history-tracked collection whose base does the storage and
 * copying; this class supplies only how a child XML element becomes an item.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using System;
namespace ElbeLia.Quiz;

[Serializable]
public sealed class QuestionBankSlideQuestions :
    HistoryCollectionBase<IQuestionBankSlideQuestion>,
    IQuestionBankSlideQuestions
{
    #region Constructors

    public QuestionBankSlideQuestions()
    {
    }

    public QuestionBankSlideQuestions(QuestionBankSlideQuestions other, CopyOptions copyOptions)
       : base(other, copyOptions) { }

    public QuestionBankSlideQuestions(XElement xelement, IXContext context)
       : base(xelement, context) { }

    #endregion

    #region Overrides

    /// <summary>
    /// Each child element becomes a QuestionBankSlideQuestion built by that class's XML
    /// constructor.
    /// </summary>
    protected override IQuestionBankSlideQuestion CreateChildItem(XElement xelement, IXContext context) => new QuestionBankSlideQuestion(xelement, context);
    #endregion

    #region ISerializable Members

    /// <summary>
    /// Marked obsolete as an error, so any code that calls this binary-deserialization constructor
    /// fails to compile.
    /// </summary>
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
    private QuestionBankSlideQuestions(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
    #endregion

}
