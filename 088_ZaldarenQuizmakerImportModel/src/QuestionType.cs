/*
 * Lists the quiz question kinds. Members have no explicit values, so each takes its position from
 * zero: TrueFalse is 0 and Results is 21. Inserting or reordering members changes the stored
 * numbers.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// Quiz question types
/// </summary>
[Serializable()]
public enum QuestionType
{
    TrueFalse,
    MultipleChoice,
    MultipleResponse,
    FillBlank,
    WordBank,
    MatchingDragDrop,
    MatchingDropDown,
    SequenceDragDrop,
    SequenceDropDown,
    Numeric,
    Hotspot,
    Likert,
    PickOne,
    PickMany,
    WhichWord,
    ShortAnswer,
    Essay,
    RankingDragDrop,
    RankingDropDown,
    HowMany,
    Explanation,
    Results
}
