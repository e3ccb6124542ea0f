/*
 * Provides the numeric text-entry interaction: the learner types a number, which is graded against
 * choices that each hold a compare type and one or two numbers. EvalType decides whether all
 * choices must match (joined by And) or any one (joined by Or). It is kept by the copy
 * constructor, by the XML attribute "evalType" and by the serialization entry "evaltype". At
 * publish, PublishAddChoicesCore records the text box's Text as the response and builds one
 * correct answer around a single condition group. CreateCompareStatements adds one comparison per
 * free-form choice against the interaction's Value. GetChoiceReviewText and GetReviewAndOrString
 * produce localized review text that follows the same rules, including ordering range bounds.
 */
using Zaldaren;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public class NumericInteraction
    : TextEntryInteraction, 
    INumericInteractionShape
{
    #region Constructors

    public NumericInteraction()
    {
        
    }
    
    public NumericInteraction(NumericInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Only the copy constructor copies evaltype directly; the other constructors pass
        // everything to the base.
        evaltype = other.evaltype;
    }

    public NumericInteraction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected NumericInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        
    }

    #endregion
    #region Public Members

    public const string LocalName = "numericIntr";

    protected override string DefaultName
    {
        get
        {
            // Survey interactions use the "How Many" label and id; graded ones use "Numeric".
            return IsSurvey ? Properties.CaptureResources.Resources.HowMany : Properties.CaptureResources.Resources.Numeric;
        }
    }

    protected override string InteractionTypeId
    {
        get
        {
            return IsSurvey ? "How Many" : "Numeric";
        }
    }

    public override InteractionType InteractionType => InteractionType.Numeric;

    /// <summary>
    /// Empties the choice list in place.
    /// </summary>
    public void ClearChoices() => Choices.Clear();

    internal override bool IsNumeric => true;
    #endregion
    #region Implementation

    #region Members

    private InteractionNumericEvalType evaltype;

    protected override XName XName => LocalName;

    #endregion

    public InteractionNumericEvalType EvalType
    {
        get => evaltype;
        set
        {
            // Only a real change is recorded: the history entry is added before the value changes,
            // then the object is marked dirty. Setting the same value does neither.
            if (evaltype != value)
            {
                this.AddHistory(Properties.CaptureResources.Resources.EvaluationType);
                evaltype = value;
                MakeDirty();
            }
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xElement = base.CreateXElement(writer);
        // The attribute name must match the one read in ReadXElement; it differs in case from the
        // serialization key "evaltype", and each must stay as it is for saved data to load.
        xElement.Add(EnumValue.ToXAttribute("evalType", evaltype));
        return xElement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        evaltype = xelement.Attribute<InteractionNumericEvalType>("evalType");
    }

    
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("evaltype", evaltype);
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        // Raises a change notification once the deserialized object is complete.
        NotifyChange();
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Entries the base class recognizes are handled there first; only the rest are checked for
        // the evaltype key.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        object value = Serialization.GetValue(entry, "evaltype");
        // A non-null value means this entry was evaltype; returning false tells the caller the
        // entry was not used.
        if (value != null)
        {
            evaltype = (InteractionNumericEvalType)value;
            return true;
        }

        return false;
    }

    
    public override eInteractionType PublishInteractionType => eInteractionType.numeric;

    public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
    {
        // Without a text box, no response action is registered, but the answer and its comparisons
        // are still built.
        if (TextBox != null)
        {
            interactionobj.ResponseDefinition.AddAction(new bwActAddResponse(interactionobj.Id,
                PlayerUtils.BuildPath(Slide.GetRelativeKey(TextBox, Slide), "Text"), eValueType.str));
        }

        bwAnswer mainanswer = null;
        // The group starts as an And and becomes an Or only for EvalType Any, before it is
        // attached to the answer.
        bwConditionGroup bwAndstatemetnts = new bwAnd();
        foreach (IScoringDataProvider shape in Choices)
        {
            // Choices that are not free-form are skipped; if none are free-form, no answer,
            // feedback or variables are published.
            if (!(shape is IInteractionFreeFormChoice fmm))
                continue;
            if (mainanswer == null)
            {
                // One correct answer is created for the whole interaction, with a fresh GUID-based
                // id and the interaction's CorrectPoints.
                mainanswer = new bwAnswer
                {
                    Status = eStatusType.correct,
                    Id = CommonUtils.GetUniqueKey(Guid.NewGuid()),
                    Points = CorrectPoints
                };
                interactionobj.AddAnswer(mainanswer);
                mainanswer.Evaluate = new bwEvaluate();
                if (EvalType == InteractionNumericEvalType.Any)
                {
                    bwAndstatemetnts = new bwOr();
                }
                // The group is attached once; later comparisons are added to this same object, so
                // every choice ends up inside the answer's evaluation.
                mainanswer.Evaluate.AddStatement(new bwEvalStatementCondition(bwAndstatemetnts));
            }

            CreateCompareStatements(fmm, interactionobj, bwAndstatemetnts);
        }

        if (mainanswer != null)
        {
            // Without per-choice feedback, the correct-feedback subslide is used; otherwise resume
            // and branch actions are added, creating the action list if it is missing.
            if (FeedbackType != InteractionFeedbackType.ByChoice)
            {
                AddFeedBack(mainanswer, CorrectFeedbackSubslideForPublish, slide, true);
            }
            else
            {
                ResumeAndBranchOnEvalAnswer(mainanswer.Actions ??= new bwActionList(), slide, mainanswer, true);
            }

            // Scoring variables use MaxPoints with a correct status.
            AdjustVars(mainanswer, slide, MaxPoints, eStatusType.correct);
        }
    }

    private static void CreateCompareStatements(IInteractionFreeFormChoice choice,
        bwInteraction interactionObj, bwConditionGroup condition)
    {
        // Every comparison reads the interaction's Value rather than the text box.
        string pathStr = PlayerUtils.BuildPath(interactionObj.Id, "Value");
        double numberA = choice.NumberA;
        double numberB = choice.NumberB;
        // Invariant culture keeps "." as the decimal mark in published values, so 2.5 is written
        // as "2.5" under every locale. The single-value compare types use only NumberA, and an
        // unlisted compare type adds no statement.
        string firstValue = numberA.ToString(CultureInfo.InvariantCulture);
        string secondValue = numberB.ToString(CultureInfo.InvariantCulture);
        switch (choice.NumericCompareType)
        {
            case InteractionNumericCompareType.EqualTo:
                condition.AddCompare(eCompareOp.eq, pathStr, eValueType.var, firstValue, eValueType.num);
                break;
            case InteractionNumericCompareType.Between:
                // Bounds are put in order first: with NumberA=10 and NumberB=5, the tests become
                // >= 5 and <= 10. Both tests sit in a nested And, so both bounds still apply
                // inside an Or group.
                if (numberA > numberB)
                {
                    firstValue = secondValue;
                    secondValue = numberA.ToString(CultureInfo.InvariantCulture);
                }
                bwAnd andStatements = new();
                andStatements.AddCompare(eCompareOp.gte, pathStr, eValueType.var, firstValue, eValueType.num);
                andStatements.AddCompare(eCompareOp.lte, pathStr, eValueType.var, secondValue, eValueType.num);
                condition.Statements.Add(andStatements);
                break;
            case InteractionNumericCompareType.NotEqualTo:
                condition.AddCompare(eCompareOp.noteq, pathStr, eValueType.var, firstValue, eValueType.num);
                break;
            case InteractionNumericCompareType.LessThan:
                condition.AddCompare(eCompareOp.lt, pathStr, eValueType.var, firstValue, eValueType.num);
                break;
            case InteractionNumericCompareType.LessThanOrEqualTo:
                condition.AddCompare(eCompareOp.lte, pathStr, eValueType.var, firstValue, eValueType.num);
                break;
            case InteractionNumericCompareType.GreaterThan:
                condition.AddCompare(eCompareOp.gt, pathStr, eValueType.var, firstValue, eValueType.num);
                break;
            case InteractionNumericCompareType.GreaterThanOrEqualTo:
                condition.AddCompare(eCompareOp.gte, pathStr, eValueType.var, firstValue, eValueType.num);
                break;
            case InteractionNumericCompareType.NotBetween:
                // The same ordering applies: with 10 and 5, the nested Or passes for values below
                // 5 or above 10, so a value from 5 to 10 fails.
                if (numberA > numberB)
                {
                    firstValue = secondValue;
                    secondValue = numberA.ToString(CultureInfo.InvariantCulture);
                }

                bwOr orStatement = new();
                orStatement.AddCompare(eCompareOp.lt, pathStr, eValueType.var, firstValue, eValueType.num);
                orStatement.AddCompare(eCompareOp.gt, pathStr, eValueType.var, secondValue, eValueType.num);
                condition.Statements.Add(orStatement);
                break;
        }
    }

    protected override string GetChoiceReviewText(IInteractionFreeFormChoice choice, ILanguage language)
    {
        // Unlike the published values, these numbers are joined with the current culture's default
        // formatting.
        double number = choice.NumberA;
        double number2 = choice.NumberB;
        var projectdata = ((IPlayerDataProvider)ProjectProvider.Current).PlayerData;
        string reviewText;
        switch (choice.NumericCompareType)
        {
            case InteractionNumericCompareType.Between:
            case InteractionNumericCompareType.NotBetween:
            {
                string rangeLabel = projectdata.GetKnownStringForLanguage(language,
                    choice.NumericCompareType == InteractionNumericCompareType.Between
                        ? KnownPlayerString.Between
                        : KnownPlayerString.NotBetween);
                string knownStringForLanguage = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.And);
                // The smaller number is always shown first: with NumberA=10 and NumberB=5, the
                // text reads the range label, then 5, the localized "and", then 10.
                reviewText = $"{rangeLabel} {((double)((number > number2) ? number2 : number))} {knownStringForLanguage} {((double)((number > number2) ? number : number2))}";
                break;
            }
            case InteractionNumericCompareType.EqualTo:
                reviewText = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.IsEqualTo) + " " + number;
                break;
            case InteractionNumericCompareType.NotEqualTo:
                reviewText = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.IsNotEqualTo) + " " + number;
                break;
            case InteractionNumericCompareType.LessThan:
                reviewText = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.IsLessThan) + " " + number;
                break;
            case InteractionNumericCompareType.LessThanOrEqualTo:
                reviewText = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.IsLessThanOrEqualTo) + " " + number;
                break;
            case InteractionNumericCompareType.GreaterThan:
                reviewText = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.IsGreaterThan) + " " + number;
                break;
            case InteractionNumericCompareType.GreaterThanOrEqualTo:
                reviewText = projectdata.GetKnownStringForLanguage(language, KnownPlayerString.IsGreaterThanOrEqualTo) + " " + number;
                break;
            default:
                // An unknown compare type gives empty review text.
                reviewText = string.Empty;
                break;
        }
        return reviewText;
    }

    protected override string GetReviewAndOrString(IPlayerService playerService, ILanguage language)
    {
        // Chooses the word that joins the choices' review lines: EvalType All gives "and", any
        // other value gives "or". It is read from the player service's frame data, while the
        // choice texts come from the current project's player data.
        return playerService.PlayerFrameData.GetKnownStringForLanguage(language, EvalType == InteractionNumericEvalType.All ? KnownPlayerString.And : KnownPlayerString.Or);
    }

    #endregion
}
