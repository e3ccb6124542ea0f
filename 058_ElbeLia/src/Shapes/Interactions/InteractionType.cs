/*
 * Lists the interaction kinds and the four groups they fall into. Each InteractionType value
 * carries an InteractionTypeData attribute giving its group, a screen image file name and an
 * insert name, all read from the enum value's metadata by reflection.
 */
namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// The groups used as the first argument of every InteractionTypeData attribute below.
/// </summary>
public enum InteractionSubType
{
  Graded,
  Survey,
  Interaction,
  FreeForm
}

/// <summary>
/// Values get implicit integers in declaration order, with TrueFalse as 0, so putting a new value
/// anywhere but the end shifts the number of every later value.
/// </summary>
public enum InteractionType
{
  /// <summary>
  /// Attribute arguments are, in order, the group, an image file name and an insert name. The
  /// graded values run from here through HotSpot.
  /// </summary>
  [InteractionTypeData(InteractionSubType.Graded, "screen_truefalse.png", "InsertTrueFalseInteraction")]
  TrueFalse,
  [InteractionTypeData(InteractionSubType.Graded, "screen_multipleresponse.png", "InsertMultipleResponseInteraction")]
  MultiResponse,
  [InteractionTypeData(InteractionSubType.Graded, "screen_multiplechoice.png", "InsertMultipleChoiceInteraction")]
  MultiChoice,
  [InteractionTypeData(InteractionSubType.Graded, "screen_fillintheblank.png", "InsertTextEntryInteraction")]
  FillInTheBlank,
  [InteractionTypeData(InteractionSubType.Graded, "screen_wordbank.png", "InsertWordBankInteraction")]
  WordBank,
  [InteractionTypeData(InteractionSubType.Graded, "screen_matchingdragdrop.png", "InsertMatchingDragDropInteraction")]
  MatchingDragDrop,
  [InteractionTypeData(InteractionSubType.Graded, "screen_matchingdropdown.png", "InsertMatchingDropDownInteraction")]
  MatchingDropDown,
  [InteractionTypeData(InteractionSubType.Graded, "screen_sequence.png", "InsertSequenceDragDropInteraction")]
  SequenceDragDrop,
  [InteractionTypeData(InteractionSubType.Graded, "screen_sequencedropdown.png", "InsertSequenceDropDownInteraction")]
  SequenceDropDown,
  [InteractionTypeData(InteractionSubType.Graded, "screen_numeric.png", "InsertNumericInteraction")]
  Numeric,
  [InteractionTypeData(InteractionSubType.Graded, "screen_hotspot.png", "InsertHotspotInteraction")]
  HotSpot,
  /// <summary>
  /// All six free-form values share the hotspot screen image, so only their group and insert name
  /// set them apart.
  /// </summary>
  [InteractionTypeData(InteractionSubType.FreeForm, "screen_hotspot.png", "InsertFreeFormDragDropInteraction")]
  FreeFormDragDrop,
  [InteractionTypeData(InteractionSubType.FreeForm, "screen_hotspot.png", "InsertFreeFormPickOneInteraction")]
  FreeFormPickOne,
  [InteractionTypeData(InteractionSubType.FreeForm, "screen_hotspot.png", "InsertFreeFormPickManyInteraction")]
  FreeFormPickMany,
  [InteractionTypeData(InteractionSubType.FreeForm, "screen_hotspot.png", "InsertFreeFormTextEntryInteraction")]
  FreeFormTextEntry,
  [InteractionTypeData(InteractionSubType.FreeForm, "screen_hotspot.png", "InsertFreeFormHotspotInteraction")]
  FreeFormHotspot,
  /// <summary>
  /// This value is in the free-form group, but its insert name lacks the InsertFreeForm prefix that
  /// the other free-form values use.
  /// </summary>
  [InteractionTypeData(InteractionSubType.FreeForm, "screen_hotspot.png", "InsertShortcutKeyInteraction")]
  FreeFormShortcutKey,
  /// <summary>
  /// Survey values run from here through HowMany, each with its own image file.
  /// </summary>
  [InteractionTypeData(InteractionSubType.Survey, "screen_likert.png", "InsertLikertInteraction")]
  LikertScale,
  [InteractionTypeData(InteractionSubType.Survey, "screen_pickone.png", "InsertPickOneInteraction")]
  PickOne,
  [InteractionTypeData(InteractionSubType.Survey, "screen_pickmany.png", "InsertPickManyInteraction")]
  PickMany,
  [InteractionTypeData(InteractionSubType.Survey, "screen_whichword.png", "InsertWhichWordInteraction")]
  WhichWord,
  [InteractionTypeData(InteractionSubType.Survey, "screen_shortanswer.png", "InsertShortAnswerInteraction")]
  ShortAnswer,
  [InteractionTypeData(InteractionSubType.Survey, "screen_essay.png", "InsertEssayInteraction")]
  Essay,
  [InteractionTypeData(InteractionSubType.Survey, "screen_rankingdrag.png", "InsertRankingDragDropInteraction")]
  RankingDragDrop,
  [InteractionTypeData(InteractionSubType.Survey, "screen_rankingdropdown.png", "InsertRankingDropDownInteraction")]
  RankingDropDown,
  [InteractionTypeData(InteractionSubType.Survey, "screen_howmany.png", "InsertHowManyInteraction")]
  HowMany,

  /// <summary>
  /// Values in the Interaction group give an empty image file name, so no screen image is named for
  /// them.
  /// </summary>
  [InteractionTypeData(InteractionSubType.Interaction, "", "InsertTabsInteraction")]
  Tabs,
  [InteractionTypeData(InteractionSubType.Interaction, "", "InsertLabeledGraphicInteraction")]
  LabeledGraphic,
  /// <summary>
  /// Results repeats LabeledGraphic's insert name, so that name alone cannot tell the two values
  /// apart.
  /// </summary>
  [InteractionTypeData(InteractionSubType.Interaction, "", "InsertLabeledGraphicInteraction")]
  Results,
}
