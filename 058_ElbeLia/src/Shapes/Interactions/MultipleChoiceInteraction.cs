/*
 * Provides the single-answer quiz interaction, whose choices are radio buttons. AddChoiceInternal
 * creates each new choice: it copies the style of the first existing choice, or the project
 * default if there is none. It sizes the choice to the full width of the choice container and tags
 * it with a group id. OnChoiceAdded then sets correct marks: a lone choice becomes correct, and a
 * pasted correct choice loses its mark if another choice is already correct. At publish, the
 * scroll area widens to the left by ReviewSpace, while the choices and the metafile origin shift
 * right by the same amount, leaving room for the review icon.
 */
using Zaldaren;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public class MultipleChoiceInteraction
    : InteractionBase, 
    IMultipleChoiceInteractionShape
{
    #region Constructors

    public MultipleChoiceInteraction()
    {
        // Only the parameterless constructor turns shuffling on; the copy, XML and serialization
        // constructors leave Shuffle to the base.
        Shuffle = true;
    }
    
    public MultipleChoiceInteraction(MultipleChoiceInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public MultipleChoiceInteraction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected MultipleChoiceInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
    #region Public Members

    /// <summary>
    /// Used as the XML element name through XName; the multiple-response subclass hides it with its
    /// own name.
    /// </summary>
    public const string LocalName = "multiChoiceIntr";
    
    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);

        // Add extra space on the left for the review icon.
        if (args.StageObject is bwObjScrollArea scrollarea)
        {
            // The left edge moves left by 24 while the width grows by 24, so the right edge stays
            // put: x=100, width=300 becomes x=76, width=324, and the edge stays at 400.
            scrollarea.XPos -= ReviewSpace;
            scrollarea.Width += ReviewSpace;
            scrollarea.ContentWidth += ReviewSpace;
        }
    }
    
    public override void ApplyOriginOffset(MetafileEventArgs e)
    {
        base.ApplyOriginOffset(e);
        // Drawn content moves right by the same 24 so it lines up with the choices shifted in
        // OnSlideBaseWrite.
        e.OffsetX += ReviewSpace;
    }

    protected override void OnSlideBaseWrite(bwSlideBase slideBase)
    {
        base.OnSlideBaseWrite(slideBase);

        // Add extra space on the left for the review icon.
        foreach (IShape choice in ChoiceShapes)
        {
            bwStageObject stageObject = slideBase.FindObject(choice.UniqueKey);
            // Choices with no written stage object are skipped.
            if (stageObject == null)
                continue;
            stageObject.XPos += ReviewSpace;
            // Vector-shape choices point to the title box as their group title, but only when a
            // title box exists.
            if (stageObject is bwVectorShape vectorShape && TitleBox != null)
                vectorShape.MultipleGroupTitleId = TitleBox.UniqueKey;
        }
    }

    public override InteractionType InteractionType => InteractionType.MultiChoice;

    public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.DefaultSort;

    protected override eAccType DefaultChoiceAccType => eAccType.radio;

    public override void UpdateChildZOrder() => UpdateChoiceZOrder();
    
    #endregion
    #region Implementation

    #region Members
    
    /// <summary>
    /// The amount of space to give for review icons.
    /// </summary>
    private const int ReviewSpace = 24;

    protected override XName XName => LocalName;

    #endregion

    private void ApplyStyleToNewChoice(IShape choice)
    {
        RadioButtonStyle choiceButtonStyle = Project.DefaultRadioStyle;
        // New choices copy the first existing choice's style so all choices look alike; with no
        // choices yet, the project's default radio style is used.
        if (Choices.Count > 0)
        {
            choiceButtonStyle = ((IRadioButtonShape)Choices[0]).Style;
        }
        ((IRadioButtonShape)choice).Style = choiceButtonStyle;
    }

    protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
    {
        // Parent must be set before SetBounds, because the bounds take the container's left, top
        // and width and keep only the choice's own height.
        return ShapeFactory.Create(typeof(RadioButtonShape), Slide, delegate(IShape choice)
        {
            ApplyStyleToNewChoice(choice);
            choice.SetDefaultShapeAppearance();
            choice.Parent = ChoiceContainer;
            choice.SetBounds(new RectangleF(choice.Parent.Left, choice.Parent.Top, choice.Parent.Width, choice.Height));
            
            if (choice is ITextBoxBase t)
            {
                t.WrapText = true;
            }
            // AddGroupId is virtual; the multiple-response subclass overrides it to do nothing.
            AddGroupId(choice);
            initializeAction?.Invoke(choice);
        });
    }

    protected override void OnChoiceAdded(InteractionChoiceEventArgs e)
    {
        base.OnChoiceAdded(e);

        // Choices already includes the new one here, so a count of 1 means it is the first choice,
        // and it is made correct.
        if (Choices.Count == 1)
        {
            e.Choices[0].GetScoringDataInstance().Correct = true;
        }
        else
        {
            // The check runs only while pasting, and only on the first pasted choice. If that
            // choice is correct and any other choice is already correct, the pasted one is
            // cleared, so pasting does not add a second correct answer.
            if (Slide.ShapePasting)
            {
                IScoringData ourScoringData = e.Choices[0].GetScoringDataInstance();
                if (ourScoringData != null && ourScoringData.Correct)
                {
                    foreach (IScoringDataProvider choice in Choices)
                    {
                        if (choice != e.Choices[0])
                        {
                            if (choice.GetScoringDataInstance().Correct)
                            {
                                ourScoringData.Correct = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

    }

    protected override void FormatChoice(IShape choice)
    {
        base.FormatChoice(choice);
        if (choice is ITextBoxBase t)
        {
            // Reserves a 20-unit right text margin on text-capable choices after the base
            // formatting.
            t.TextMarginRight = 20;
        }
    }
    
    protected override string DefaultName => Properties.CaptureResources.Resources.DefaultNameMultipleChoice;

    protected override string InteractionTypeId => "Multiple Choice";
    
    public override eInteractionType PublishInteractionType => eInteractionType.multiplechoice;
    
    public override bool IsTracked => true;

    #endregion
}
