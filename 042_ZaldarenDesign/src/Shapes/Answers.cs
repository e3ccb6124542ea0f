/*
 * A history-tracked collection of answer items that can be created empty, copied from another
 * collection with copy options, or read from XML, where CreateChildItem turns each child element
 * into an Answer.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Ai;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

[Serializable]
public sealed class Answers : HistoryCollectionBase<IAnswerItem>, IAnswers
{
    public Answers()
    {
    }

    public Answers(Answers other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public Answers(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected override IAnswerItem CreateChildItem(XElement xelement, IXContext context)
    {
        return new Answer(xelement, context);
    }

    /// <summary>
    /// The true flag makes any code that calls this constructor fail to compile.
    /// </summary>
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private Answers(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
