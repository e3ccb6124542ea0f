/*
 * Turns the choices of an interaction shape into an array of option models. A switch on the
 * interaction's type picks a builder, and each builder fills only the fields that kind uses: text
 * and correctness for choice lists, operator and numbers for numeric answers, and a pair for
 * matching. Each option gets a letter label from its position. An interaction of an unmatched type
 * yields null, not an empty array.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// One choice in a question as the model sees it: its text, whether it is selected, and whether it scores points.
/// </summary>
internal sealed class QuestionOptionModel
{
    public required string Id { get; init; }

    public required string Label { get; init; }

    public string? Text { get; init; }

    public bool? Correct { get; init; }

    public int? Points { get; init; }

    public string? Pair { get; init; }

    public string? Operator { get; init; }

    public double? NumberA { get; init; }

    public double? NumberB { get; init; }

    public static QuestionOptionModel[] From(IInteractionBaseShape interaction)
    {
        // Arms are tested top to bottom, so an interaction that fits several types takes the first
        // matching arm. Sequence choices are built without correctness.
        return interaction switch
        {
            NumericInteraction numeric => FromNumeric(numeric),
            TextEntryInteraction textEntry => FromTextEntry(textEntry),
            MatchingInteractionBase matching => FromMatching(matching),
            SequenceInteractionBase sequence => FromTextShapes(sequence.ChoiceShapes, includeCorrectness: false),
            WordBankInteraction wordBank => FromTextShapes(wordBank.ChoiceShapes, includeCorrectness: true),
            TrueFalseInteraction trueFalse => FromTextShapes(trueFalse.ChoiceShapes, includeCorrectness: true),
            MultipleResponseInteraction multiple => FromTextShapes(multiple.ChoiceShapes, includeCorrectness: true),
            MultipleChoiceInteraction multipleChoice => FromTextShapes(multipleChoice.ChoiceShapes, includeCorrectness: true),
            _ => null!
        };
    }

    private static QuestionOptionModel[] FromTextEntry(TextEntryInteraction textEntry)
    {
        // Only free-form choices are kept, and the label index counts the filtered choices, so
        // labels run A, B, C without gaps.
        return textEntry.Choices.OfType<IInteractionFreeFormChoice>().Select((choice, index) => new QuestionOptionModel
        {
            Id = choice.UniqueKey,
            Label = GetOptionLabel(index),
            Text = choice.Text
        }).ToArray();
    }

    private static QuestionOptionModel[] FromNumeric(NumericInteraction numeric)
    {
        // The operator is the enum name as text. NumberB is kept only for the Between comparison
        // and is null for the others.
        return numeric.Choices.OfType<IInteractionFreeFormChoice>().Select((choice, index) => new QuestionOptionModel
        {
            Id = choice.UniqueKey,
            Label = GetOptionLabel(index),
            Operator = choice.NumericCompareType.ToString(),
            NumberA = choice.NumberA,
            NumberB = choice.NumericCompareType == InteractionNumericCompareType.Between ? choice.NumberB : null
        }).ToArray();
    }

    private static QuestionOptionModel[] FromMatching(MatchingInteractionBase matching)
    {
        return matching.ChoiceShapes.Select((shape, index) =>
        {
            string label = GetOptionLabel(index);

            // Drag-and-drop items report the drop area as Text and the drag item as Pair. Labeled
            // drop-downs report their own text and the drop-down's correct answer. Any other shape
            // falls back to a plain text option without correctness.
            return shape switch
            {
                IMatchingDragDropItemShape dragDrop => new QuestionOptionModel
                {
                    Id = shape.UniqueKey,
                    Label = label,
                    Text = dragDrop.DropArea.PlainText,
                    Pair = dragDrop.DragItem.PlainText
                },
                IInteractionLabeledDropDownShape dropDown => new QuestionOptionModel
                {
                    Id = shape.UniqueKey,
                    Label = label,
                    Text = dropDown.PlainText,
                    Pair = dropDown.DropDown.CorrectAnswerText
                },
                _ => FromTextShape(shape, index, includeCorrectness: false)
            };
        }).Where(option => option is not null).ToArray();
    }

    private static QuestionOptionModel[] FromTextShapes(IEnumerable<IShape> shapes, bool includeCorrectness)
    {
        return shapes.Select((shape, index) => FromTextShape(shape, index, includeCorrectness))
            .Where(option => option is not null).ToArray();
    }

    private static QuestionOptionModel FromTextShape(IShape shape, int index, bool includeCorrectness)
    {
        // Correct is false when correctness is wanted but the shape has no scoring data, and null
        // when it is not wanted. Points stays null without scoring data, and Text is empty for a
        // shape that is not a text box.
        return new QuestionOptionModel
        {
            Id = shape.UniqueKey,
            Label = GetOptionLabel(index),
            Text = (shape as ITextBoxBase)?.PlainText ?? string.Empty,
            Correct = includeCorrectness ? shape.GetScoringDataInstance()?.Correct ?? false : null,
            Points = shape.GetScoringDataInstance()?.Points
        };
    }

    /// <summary>
    /// Adds the index to the character code of 'A', so index 0 gives "A" and index 2 gives "C".
    /// </summary>
    private static string GetOptionLabel(int index) => ((char)('A' + index)).ToString();
}
