using Zaldaren;
using Zaldaren.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using YamlDotNet.Serialization;

using Zaldaren.Enums;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;

/// <summary>
/// Base model for all question types
/// </summary>
[JsonDerivedType(typeof(MultipleChoiceQuestion), "Multiple_choice")]
[JsonDerivedType(typeof(MultipleResponseQuestion), "Multiple_response")]
[JsonDerivedType(typeof(FillInTheBlankQuestion), "Fill_in_the_blank")]
[JsonDerivedType(typeof(WordBankQuestion), "Word_bank")]
[JsonDerivedType(typeof(MatchingQuestion), "Matching")]
[JsonDerivedType(typeof(SequenceQuestion), "Sequence")]
[JsonDerivedType(typeof(NumericQuestion), "Numeric")]
[JsonDerivedType(typeof(TrueFalseQuestion), "True_false")]
internal abstract class BaseQuestion
{
    /// <summary>
    /// Gets the Options of the question as a collection of <see cref="Option"/>
    /// </summary>
    [SchemaIgnore]
    [JsonIgnore]
    [YamlIgnore]
    public abstract IReadOnlyList<Option> Options { get; }

    /// <summary>
    /// Removes the first equal <see cref="Option"/> from the <see cref="Options"/> collection.
    /// </summary>
    /// <param name="option">The <see cref="Option"/> to remove.</param>
    /// <returns><see langword="true"/> if an Option was removed; otherwise, <see langword="false"/>.</returns>
    public abstract bool RemoveOption(Option option);

    /// <summary>
    /// Inserts an <see cref="Option"/> into the collection at the position the given index.
    /// </summary>
    /// <param name="index">/// The index to insert the item into</param>
    /// <param name="option">The <see cref="Option"/> to insert.</param>
    /// <returns><see langword="true"/> if an <see cref=" Option"/> was inserted; otherwise, <see langword="false"/>.</returns>
    public abstract bool InsertOption(int index, Option option);

    /// <summary>
    /// The story ID of the Question
    /// </summary>
    [SchemaIgnore]
    [JsonIgnore]
    [YamlIgnore]
    public string? QuestionSlideId { get; set; }

    /// <summary>
    /// The description of the question that is asked
    /// </summary>
    public string? QuestionText { get; set; }
    
    /// <summary>
    /// How the question will be scored, typically none, if required and in some cases numeric
    /// </summary>
    [SchemaIgnore]
    [YamlIgnore]
    public InteractionScoreType? ScoreType { get; set; }

    /// <summary>
    /// Override Question User response score
    /// </summary>
    [SchemaIgnore]
    [YamlIgnore]
    public int? CorrectPoints { get; set; }

    /// <summary>
    /// Override Question User response score
    /// </summary>
    [SchemaIgnore]
    [YamlIgnore]
    public int? IncorrectPoints { get; set; }

    /// <summary>
    /// The IDs of any stories, scenes, slides or shape ids that contributed to this question
    /// </summary>
    [MinLength(1)]
    [Description("All scene, slide, layer, or shape IDs referenced to make this question")]
    // Single Word All letters/numbers
    [RegularExpression("^-?[0-9A-Za-z]{1,11}$")]
    public string[]? SourceIds { get; set; }

    /// <summary>
    /// Text that will display when the user gets the question correct,
    /// </summary>
    [Description("Displays when the user selects the correct answer, give a short explanation on why it is correct")]
    public string? CorrectFeedback { get; set; }

    /// <summary>
    /// Text that will display when the user gets the question incorrect
    /// </summary>
    [Description("Displays when the user selects the incorrect answer, give a short explanation on why it is incorrect")]
    public string? IncorrectFeedback { get; set; }

    /// <summary>
    /// One-two word short topic that applies to all questions
    /// Used for both continuity pedagogy, this is the concept, not the literal question.
    /// </summary>
    [Description("A short concise list of topics and concepts addressed in this question, Keep Topic to 5 words or less")]
    [MinLength(1)]
    public string[] QuestionTopic { get; init; } = null!;
}

/// <summary>
/// Base model for all question types
/// </summary>
/// <typeparam name="T"></typeparam>
internal abstract class BaseQuestion<T> : BaseQuestion where T : Option
{
    /// <summary>
    /// Gets or sets the question options expected multiple options for each question type
    /// </summary>
    public abstract List<T> TypedOptions { get; init; }
    
    /// <inheritdoc />
    public override IReadOnlyList<Option> Options => TypedOptions;

    /// <inheritdoc />
    public override bool RemoveOption(Option option)
    {
        // The type test comes first, so an option of a different kind returns false and never
        // touches the list. List.Remove compares with Equals and drops only the first match. If
        // several equal options exist, the others stay.
        return option is T typed && TypedOptions.Remove(typed);
    }
    
    /// <inheritdoc />
    public override bool InsertOption(int index, Option option)
{
    // Options exposes this same list, so an option typed for another question kind can reach this
    // method. It is refused with false rather than an exception.
    if (option is not T typed)
    {
        return false;
    }
    
    // List.Insert accepts indexes from 0 to Count, where Count appends. Any other index throws
    // ArgumentOutOfRangeException instead of returning false. The change is also visible through
    // Options, because both expose the same list.
    TypedOptions.Insert(index, typed);
    return true;
}

    /// <inheritdoc />
    protected BaseQuestion() { }

    /// <inheritdoc />
    protected BaseQuestion(BaseQuestion<T> other, CopyOptions copyOptions)
    {
        // These are plain assignments: strings and nullable values carry over as they are. For the
        // score override fields, null means no override, and that null is kept.
        QuestionSlideId = other.QuestionSlideId;
        QuestionText = other.QuestionText;
        ScoreType = other.ScoreType;
        CorrectPoints = other.CorrectPoints;
        IncorrectPoints = other.IncorrectPoints;
        // Arrays are reference types, so the copy and the source share the same SourceIds array.
        // Changing an element through one question changes it in the other, while assigning a new
        // array does not.
        SourceIds = other.SourceIds;
        CorrectFeedback = other.CorrectFeedback;
        IncorrectFeedback = other.IncorrectFeedback;
        // QuestionTopic is shared by reference in the same way as SourceIds. Element edits
        // therefore show up in both questions.
        QuestionTopic = other.QuestionTopic;
        // Options are the only member passed through ObjectCloner with the caller's copy options.
        // This is the one place those options affect the result.
        TypedOptions = ObjectCloner.CloneMember(other.TypedOptions, copyOptions);
    }
}
