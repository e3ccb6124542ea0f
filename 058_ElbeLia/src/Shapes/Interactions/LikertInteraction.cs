/*
 * Implements a Likert survey interaction: statement choices, each with a row of radio buttons,
 * answered against one shared scale of labelled items. The scale is a separate shape on the slide,
 * found through a stored Guid and created lazily on first access. Layout places the scale strip
 * above the statements, and moving the scale re-lays out the choices. On publish, the scale items
 * become player choices and each statement becomes a player statement. Each checked radio adds a
 * statement-to-choice pair response, Escape hides the radio tooltips, and one neutral zero-point
 * answer matches any response.
 */
using ProjectVisitor = Zaldaren.ProjectVisitor;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties.CaptureResources;
using ElbeLia.Quiz;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class LikertInteraction : InteractionBase, ILikertInteractionShape
{
  public const string LocalName = "likertIntr";
  /// <summary>
  /// Created on first read of Radio and released in DisposeManagedResources.
  /// </summary>
  private ILikertRadioButtonShape radio;
  protected override XName XName => LocalName;

  #region Fields

  /// <summary>
  /// Guid of the scale shape in Shapes. It stays Guid.Empty until CreateLikertScale runs or a saved
  /// value is read.
  /// </summary>
  private Guid likertscaleguid = Guid.Empty;

  #endregion

  #region Constructors

  public LikertInteraction()
  {
  }

  /// <summary>
  ///   Copy constructor.
  /// </summary>
  public LikertInteraction(LikertInteraction other, CopyOptions copyOptions)
    : base(other, copyOptions)
  {
    // The copy starts out pointing at the same scale Guid unless UpdateGuids later replaces it.
    likertscaleguid = other.likertscaleguid;
  }

  /// <summary>
  ///   Create a Likert interaction from xml.
  /// </summary>
  /// <param name="xelement"> The xml containing the interaction's state. </param>
  /// <param name="context"> The xml reading context. </param>
  public LikertInteraction(XElement xelement, IXContext context)
    : base(xelement, context)
  {
  }

  /// <summary>
  ///   Create a Likert interaction from serialization data.
  /// </summary>
  private LikertInteraction(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  #endregion

  public override InteractionType InteractionType => InteractionType.LikertScale;

  public override TabOrderSortingMode TabOrderChildSortingMode => TabOrderSortingMode.None;

  public ILikertRadioButtonShape Radio
  {
    get
    {
      // The lock makes concurrent first reads create only one radio button shape.
      lock (this)
      {
        return radio ??= ShapeFactory.Create<LikertRadioButton>(shape =>
        {
          shape.Initialize(this);
        });
      }
    }
  }

  public override bool SupportsShuffle => false;

  protected override IShape TopShape => LikertScale;


  /// <summary>
  /// Removing the interaction also deletes its scale shape; the null-conditional call does nothing
  /// when no shape has that Guid.
  /// </summary>
  protected override void OnRemoved(EventArgs e)
  {
    base.OnRemoved(e);

    ((ITimeCollectionItem)Shapes.GetShape(likertscaleguid))?.Delete();
  }

  /// <summary>
  /// Scale labels are kept out of the base handling. For example, two statements plus one label
  /// reach the base as two shapes, and an event holding only labels never reaches the base.
  /// </summary>
  protected override void OnSubSlideShapeAdded(object sender, ShapeEventArgs e)
  {
    List<IShape> addShapes = new();

    foreach (IShape shape in e.Shapes)
    {
      // We don't want to add the likert control annotations...
      if (shape as ILikertScaleLabelShape == null)
      {
        addShapes.Add(shape);
      }
    }

    if (addShapes.Count > 0)
    {

      e = new ShapeEventArgs(addShapes);
      base.OnSubSlideShapeAdded(sender, e);
    }
  }

  /// <summary>
  /// Uses the same filter as OnSubSlideShapeAdded, so labels are neither added through nor removed
  /// through the base.
  /// </summary>
  protected override void OnSubSlideShapeRemoved(object sender, ShapeEventArgs e)
  {
    List<IShape> addShapes = new();

    foreach (IShape shape in e.Shapes)
    {
      // We don't want to remove the likert control annotations...
      if (shape as ILikertScaleLabelShape == null)
      {
        addShapes.Add(shape);
      }
    }

    if (addShapes.Count > 0)
    {

      e = new ShapeEventArgs(addShapes);
      base.OnSubSlideShapeRemoved(sender, e);
    }
  }

  public override void PerformLayout(RectangleF layoutRectangle)
  {
    base.PerformLayout(layoutRectangle);

    // Statement layout is skipped while importing; the scale is still placed below.
    if (!Importing)
    {
      foreach (var shape in ChoiceShapes)
        ((ILikertStatementShape)(shape)).DoLayout();
    }

    var ls = LikertScale;

    // Auto-placement runs only while the user has not positioned the scale.
    if (ls.UserDefinedLocation == false)
    {
      var width = ls.Width;
      var wantedHeight = 30f;
      // The scale's right edge sits at layoutRectangle.Right plus OverflowMargins. For example,
      // Right 500, width 300 and margin 10 give x 210, with a 30-high strip ending at
      // layoutRectangle.Top.
      var x2 = layoutRectangle.Right - width + ls.OverflowMargins;
      
      ls.Location = new RectangleF(x2, layoutRectangle.Top - wantedHeight,
        width,
        wantedHeight);
    }

    ls.PerformLayout(ls.Location);
  }

  /// <summary>
  /// Moves the scale right, keeping its size, when its right edge falls short of Right plus
  /// OverflowMargins. For example, Right 400, margin 10, width 300 and scale.Right 380 move Left to
  /// 110. A scale already further right is left where it is.
  /// </summary>
  internal void UpgradeScale()
  {
    var scale = LikertScale;
    if (scale.Right < Right + scale.OverflowMargins)
    {
      scale.Location = new RectangleF(Right - scale.Width + scale.OverflowMargins, scale.Top, scale.Width, scale.Height);
    }
    scale.PerformLayout();
  }

  public override void OnDeserializationComplete(object sender)
  {
    base.OnDeserializationComplete(sender);

    UpgradeScale();
  }

  /// <summary>
  /// New statements wrap their text and span the container width. The caller's initializeAction
  /// runs last, so it can override these defaults.
  /// </summary>
  protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
  {
    return ShapeFactory.Create<LikertStatement>(choice =>
    {
      choice.Initialize(ChoiceContainer);
      choice.RadioRightMargin = 0f;
      choice.Width = choice.Parent.Width;
      choice.WrapText = true;
      initializeAction?.Invoke(choice);
    });
  }

  public override InteractionBranchType SupportedBranchTypes => (InteractionBranchType.None | InteractionBranchType.ByInteraction | InteractionBranchType.ByChoice);

  protected override string DefaultName => ElbeLia.Properties.CaptureResources.Resources.DefaultNameLikert;

  protected override string InteractionTypeId => "Likert";

  public override InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.ByInteraction | InteractionFeedbackType.None;

  /// <summary>
  /// No scoring is supported, which matches the neutral zero-point answer built at publish.
  /// </summary>
  public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.None;

  protected override void OnOwnerChanged(OwnerChangeEventArgs e)
  {
    base.OnOwnerChanged(e);

    // Skipped while a shape is only being tried for adding and during undo or redo. Reading
    // LikertScale here can create the scale.
    if (e.Reason != OwnerChangeReason.TryingToAddShape &&
        !UndoManager.IsUndoingOrRedoing)
    {
      // Removing before adding keeps a single ls_Moved handler even when the owner changes many
      // times.
      LikertScale.Moved -= ls_Moved;
      LikertScale.Moved += ls_Moved;
    }
  }


  public override void UpdateGuids(GuidChangedEventArgs e)
  {
    base.UpdateGuids(e);

    // Keeps the scale reference valid when shapes receive new Guids.
    if (e.OldGuid == likertscaleguid)
    {
      likertscaleguid = e.NewGuid;
    }
  }

  protected override void DisposeManagedResources()
  {
    base.DisposeManagedResources();

    if (radio != null)
    {
      radio.Dispose();
      radio = null;
    }
  }

  /// <summary>
  /// Builds an AND over statements, each an OR over that statement's radios. The condition holds
  /// only when every Likert statement has at least one checked radio. For example, three statements
  /// with five radios each give an AND of three ORs of five compares.
  /// </summary>
  protected override bwCondition GetValidCondition(ITrigger itrigger)
  {
    var statement = new bwAnd();
    foreach (var shape in ChoiceShapes.AsReadOnly())
    {
      if (shape is ILikertStatementShape statementShape)
      {
        var orStatement = new bwOr();
        foreach (var radioGuid in statementShape.RadioGuids)
        {
          var choiceGuid = new Guid(radioGuid);
          var path = shape.UniqueKey + "_" + CommonUtils.GetUniqueKey(choiceGuid);
          // Paths are relative to the trigger when one is given, otherwise to this slide.
          var relativeKey = itrigger != null
            ? itrigger.GetRelativeKey(this, Slide)
            : Slide.GetRelativeKey(this, Slide);
          orStatement.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath(relativeKey, path) + "._checked", eValueType.var, Boolean.TrueString.ToLower(), eValueType.str);
        }
        statement.Statements.Add(orStatement);
      }
    }
    return new bwCondition(statement);
  }

  public override eInteractionType PublishInteractionType => eInteractionType.likert;

  public override bool IsTracked => true;

  public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
  {
    var choiceShapes = ChoiceShapes;
    string statementid = "-1";
    string matchid = "-1";

    List<string> ids = new List<string>();

    var scale = LikertScale;
    if (scale != null)
    {
      // For right-to-left scales the items are added in reverse, so ids[0] is the last scale item.
      // Radios are paired with ids by index below.
      if (scale.RightToLeft)
      {
        var items = scale.ScaleItems.AsReadOnly();
        for (var index = items.Count - 1; index > -1; index--)
        {
          var item = items[index];
          var path = item.UniqueKey;
          ids.Add(path);
          interactionobj.AddChoice(path, item.PlainText);
        }
      }
      else
      {
        foreach (var item in scale.ScaleItems)
        {
          var path = item.UniqueKey;
          ids.Add(path);
          interactionobj.AddChoice(path, item.PlainText);
        }
      }
    }
    // Each statement pairs radio i with ids[i] only where both exist. For example, five scale
    // items and a statement with four radios give four if-then actions, and the fifth item is
    // never recorded for that statement.
    for (var i = 0; i < choiceShapes.Count; i++)
    {
      // Sets statementid, which the pair responses below refer to.
      PublishAddStatement(service, slide, interactionobj, stageObj, choiceShapes[i], ref statementid, ref matchid);

      var likertStatementShape = choiceShapes[i] as ILikertStatementShape;
      for (var index = 0; index < ids.Count; index++)
      {
        var choiceId = ids[index];
        if (likertStatementShape.RadioGuids.Length > index)
        {
          var choiceGuid = new Guid(likertStatementShape.RadioGuids[index]);
          var path = likertStatementShape.UniqueKey + "_" + CommonUtils.GetUniqueKey(choiceGuid);
          var ifthenAction = new bwActIfThen();
          // Unlike GetValidCondition, the path here starts from this interaction's UniqueKey.
          ifthenAction.Condition.Statement = new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(UniqueKey, path) + "._checked", eValueType.var, Boolean.TrueString.ToLower(), eValueType.str);
          ifthenAction.AddThenAction(new bwActAddPairResponse(interactionobj.Id,
            "statements." + statementid,
            "choices." + choiceId, eValueType.str, eValueType.str));
          interactionobj.ResponseDefinition.AddAction(ifthenAction);

        }
      }
    }

    // Key code 27 is Escape; the handler hides every radio tooltip.
    bwEvtKeyPressed escape = new bwEvtKeyPressed(27, false, false, false);
    for (var index = 0; index < choiceShapes.Count; index++)
    {
      if (choiceShapes[index] is ILikertStatementShape likertStatementShape2)
      {
        for (var i = 0; i < ids.Count; i++)
        {
          if (likertStatementShape2.RadioGuids.Length > i)
          {
            var choiceGuid = new Guid(likertStatementShape2.RadioGuids[i]);
            var path = likertStatementShape2.UniqueKey + "_" + CommonUtils.GetUniqueKey(choiceGuid) + "_tooltip";
            var theObj = slide.FindObject(path);
            // A 200 ms fade-out exit is used when the tooltip object exists on the slide;
            // otherwise the plain "Exit" transition is used.
            var transition = theObj != null
              ? ShapeAnimations.AddExitAnimation(
                theObj,
                "Exit",
                Zaldaren.Design.Animations.ShapeAnimation.Fade,
                TimeSpan.FromMilliseconds(200),
                new Size(slide.Width, slide.Height))
              : "Exit";
            escape.AddAction(PlayerUtils.GetHideAction(path, transition));
          }
        }
      }
    }
    slide.AddEvent(escape);

    InteralnalPublishAnswer(interactionobj, slide);

  }

  /// <summary>
  /// Only statementid is assigned, through the ref parameter; dropareaid is left unchanged.
  /// </summary>
  public override void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
  {
    var texBoxBase = choice as ITextBoxBase;
    statementid = "Statement_" + choice.UniqueKey;
    interactionobj.AddStatement(statementid, texBoxBase.PlainText);
  }

  private void InteralnalPublishAnswer(bwInteraction interactionobj, bwSlide slide)
  {
    // Neutral, zero points, and a fresh random id on each publish.
    bwAnswer defaultAnswer = new bwAnswer()
    {
      Points = 0,
      Status = eStatusType.neutral,
      Id = CommonUtils.GetUniqueKey(Guid.NewGuid()),
      Evaluate = new bwEvaluate()
    };

    // The "other" statement makes this answer match any response.
    defaultAnswer.Evaluate.AddStatement(new bwEvalStatementOther());

    interactionobj.AddAnswer(defaultAnswer);

    AddSurveyFeedback(defaultAnswer, slide);
  }

  /// <summary>
  /// Returns the key of the scale item at index in stored order, without regard to right-to-left;
  /// service and interactionobj are not read.
  /// </summary>
  private string InternalPublishChoiceItem(IPlayerService service, int index, bwInteraction interactionobj)
  {
    var choice = LikertScale.ScaleItems.AsReadOnly()[index];

    return choice.UniqueKey;

  }

  /// <summary>
  /// Adds every radio's full path so that the radios are disabled in review mode along with the
  /// statement.
  /// </summary>
  protected override List<string> GetExtraPathsForDisableInReviewMode(IShape shape)
  {
    var extraPathsForDisableInReview = base.GetExtraPathsForDisableInReviewMode(shape);

    if (shape is ILikertStatementShape likertStatementShape)
    {
      foreach (var radioGuid in likertStatementShape.RadioGuids)
      {
        var statementGuid = new Guid(radioGuid);
        var path = likertStatementShape.UniqueKey + "_" + CommonUtils.GetUniqueKey(statementGuid);
        var resolvedPath = PlayerUtils.BuildPath(this.UniqueKey, path);
        extraPathsForDisableInReview.Add(resolvedPath);
      }
    }
    return extraPathsForDisableInReview;
  }

  #region Persistance

  public override XElement CreateXElement(IXWriter writer)
  {
    XElement xelement = base.CreateXElement(writer);

    // Stored as the scaleG attribute and read back in ReadXElement.
    xelement.Add(new XAttribute("scaleG", likertscaleguid));

    return xelement;
  }

  public override void ReadXElement(XElement xelement, IXContext context)
  {
    base.ReadXElement(xelement, context);

    // A missing attribute gives Guid.Empty, so the next LikertScale read creates a new scale.
    likertscaleguid = (Guid?)xelement.Attribute("scaleG") ?? Guid.Empty;
  }

  public override void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    base.GetObjectData(info, context);
    info.AddValue("likertscaleguid", likertscaleguid);
  }

  protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
  {
    if (base.SetObjectData(entry, c, context))
      return true;

    // Handles the likertscaleguid entry written by GetObjectData; other entries are left to the
    // base.
    if (Serialization.GetGuid(entry, c, "likertscaleguid", ref likertscaleguid))
      return true;

    return false;
  }

  #endregion

  /// <summary>
  /// The scale is looked up on every read. If the Guid finds no shape, or a shape that is not a
  /// Likert scale, a new scale is created and its Guid stored.
  /// </summary>
  public ILikertScaleShape LikertScale => Shapes.GetShape(likertscaleguid) as ILikertScaleShape ?? CreateLikertScale();

  private ILikertScaleShape CreateLikertScale()
  {
    ILikertScaleShape likertScaleShape = ShapeFactory.Create<LikertScale>(this.Slide);
    likertScaleShape.OwnerShape = this;
    // The Guid is stored before PerformLayout, which reads LikertScale again, so that lookup can
    // resolve to this shape instead of creating another one.
    likertscaleguid = likertScaleShape.Guid;

    // Starting the rectangle 30 below Top puts the 30-high scale at the interaction's top. For
    // example, Top 100 gives a rectangle top of 130 and a scale spanning 100 to 130.
    PerformLayout(new RectangleF(Left, Top + 30, Width, Height - 30));

    return likertScaleShape;
  }

  /// <summary>
  /// Re-lays out the choices against the scale whenever the scale moves.
  /// </summary>
  private void ls_Moved(object sender, EventArgs e)
  {
    LayoutChoices(LikertScale);
  }

  protected override void SizeChoiceToFitText(IShape choice)
  {
    (choice as ILikertStatementShape).DoLayout();
    base.SizeChoiceToFitText(choice);
  }

  /// <summary>
  /// Choices that are not Likert statements become null entries, so the array length always equals
  /// the ChoiceShapes count.
  /// </summary>
  public ILikertStatementShape[] LikertStatements
  {
    get
    {
      List<ILikertStatementShape> items = new();
      foreach (var xitem in ChoiceShapes.ToArray())
      {
        items.Add(xitem as ILikertStatementShape);
      }
      return items.ToArray();
    }
  }

  /// <summary>
  /// Only the scale items are offered for translation, whatever the target or language.
  /// </summary>
  IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
  {
    return LikertScale.ScaleItems.OfType<ITranslationTextUnit>();
  }

  /// <summary>
  /// Project nodes are the scale items alone.
  /// </summary>
  public override IEnumerable<ProjectVisitor.IProjectNode> GetNodes()
  {
    return LikertScale.ScaleItems;
  }
}
