using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// A quiz slide that asks a question: the base slide data plus the kind of question it asks.
/// Masters and layouts read as questions too.
/// </summary>
[Serializable()]
public class Question : SlideBase
{
    public QuestionType QuestionType { get; private set; }

    /// <summary>
    /// A slide without a question type (a master or a layout) keeps the first kind.
    /// </summary>
    public Question(object question, QuizProject project) : base(question, project)
    {
        if (HasProperty(question, "QuestionType"))
            QuestionType = (QuestionType)Convert.ToInt32(GetProperty<object>(question, "QuestionType"));
    }
}
