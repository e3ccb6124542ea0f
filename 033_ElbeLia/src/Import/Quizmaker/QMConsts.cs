/*
 * Declares one internal class of compile-time constants and nothing else: no methods, no instance
 * state and no setup order, so any code that can see the class can read any member at any time.
 * The first part holds string names for shape kinds, for renderer kinds, for a slide role and for
 * trigger actions and events. The rest holds integer codes in groups that share a prefix, such as
 * FillType_, ShadowPreset_ or TriggerConditionItemOperator_. Each group numbers its own entries,
 * and different groups reuse the same numbers with unrelated meanings, so a code means something
 * only together with the prefix it was taken from.
 */
namespace ElbeLia.Import.Quizmaker
{
    /// <summary>
    /// Sealed and holding only const members, the class serves as a scope for names. C# copies a
    /// const value into each place that references it at compile time, so a changed value reaches a
    /// caller only when that caller is rebuilt.
    /// </summary>
    internal sealed class QMConsts
    {
        /// <summary>
        /// Each Shape_ value is the exact text of a shape kind name. C# string equality and switch
        /// on strings compare ordinally and case-sensitively, so what matches is decided by the
        /// quoted value, not by the identifier. Several values differ from their identifiers in
        /// spelling, casing or suffix, as noted at each one below.
        /// </summary>
        internal const string Shape_ComboBoxMatching = "ComboBoxMatching";
        internal const string Shape_ComboBoxSequence = "ComboBoxSequence";
        /// <summary>
        /// This value is a prefix of Shape_LikertScaleLabel further down, so only an exact equality
        /// test keeps the two apart; a StartsWith test on "LikertScale" would accept both.
        /// </summary>
        internal const string Shape_LikertScale = "LikertScale";
        internal const string Shape_MatchingDragDropItem = "MatchingDragDropItem";
        /// <summary>
        /// Holds the same text as Shape_MatchingDDDragItem further down, so both identifiers
        /// compare equal to the same incoming name. A single switch cannot use both as case labels,
        /// because C# rejects two case labels with the same constant value.
        /// </summary>
        internal const string Shape_MatchingDragDropDragItem = "MatchingDDDragItem";
        /// <summary>
        /// Same text as Shape_MatchingDDDropArea further down. Either identifier matches the same
        /// name, and the same switch limit applies as for the drag item pair above.
        /// </summary>
        internal const string Shape_MatchingDragDropDropArea = "MatchingDDDropArea";
        internal const string Shape_MatchingDragDropList = "MatchingDragDropList";
        internal const string Shape_SequenceDragDrop = "SequenceDragDrop";
        internal const string Shape_WordBankControl = "WordBankControl";
        /// <summary>
        /// Shape_WordBankDropSpotSL further down starts with this same text, so the two are told
        /// apart only by exact comparison.
        /// </summary>
        internal const string Shape_WordBankDropSpot = "WordBankDropSpot";
        internal const string Shape_WordBankList = "WordBankList";
        internal const string Shape_ArrowShape = "ArrowShape";
        internal const string Shape_DoubleArrowShape = "DoubleArrowShape";
        /// <summary>
        /// The value writes "Freeform" with a lower-case f although the identifier says FreeForm.
        /// Under case-sensitive comparison, "FreeFormShape" would not equal it.
        /// </summary>
        internal const string Shape_FreeFormShape = "FreeformShape";
        internal const string Shape_LineShape = "LineShape";
        /// <summary>
        /// Ends with the text of Shape_Placeholder but is its own value; an equality test against
        /// one never matches the other.
        /// </summary>
        internal const string Shape_LinePlaceholder = "LinePlaceholder";
        internal const string Shape_CurveShape = "CurveShape";
        internal const string Shape_ScribbleShape = "ScribbleShape";
        internal const string Shape_Decision = "Decision";
        /// <summary>
        /// Puts the word Interaction first, like Shape_InteractionLabeledDropDown and
        /// Shape_InteractionTitleTextBox. A test for names ending in "Interaction" would therefore
        /// skip these three even though it accepts the run that starts at
        /// Shape_TrueFalseInteraction.
        /// </summary>
        internal const string Shape_InteractionTextEntryBox = "InteractionTextEntryBox";
        internal const string Shape_TextEntry = "TextEntry";
        internal const string Shape_InteractionLabeledDropDown = "InteractionLabeledDropDown";
        /// <summary>
        /// From here down to Shape_MatchingDragDropInteraction, every value ends in "Interaction",
        /// Shape_ResultsInteraction included. Each is still a separate string, so code that treats
        /// a group of them alike has to list each one or test the suffix.
        /// </summary>
        internal const string Shape_TrueFalseInteraction = "TrueFalseInteraction";
        internal const string Shape_MultipleChoiceInteraction = "MultipleChoiceInteraction";
        internal const string Shape_MultipleResponseInteraction = "MultipleResponseInteraction";
        internal const string Shape_PickManyInteraction = "PickManyInteraction";
        internal const string Shape_PickOneInteraction = "PickOneInteraction";
        internal const string Shape_TextEntryInteraction = "TextEntryInteraction";
        internal const string Shape_FreeFormTextEntryInteraction = "FreeFormTextEntryInteraction";
        internal const string Shape_NumericInteraction = "NumericInteraction";
        internal const string Shape_ShortAnswerInteraction = "ShortAnswerInteraction";
        internal const string Shape_EssayInteraction = "EssayInteraction";
        internal const string Shape_HowManyInteraction = "HowManyInteraction";
        internal const string Shape_ResultsInteraction = "ResultsInteraction";
        internal const string Shape_FreeFormPickOneInteraction = "FreeFormPickOneInteraction";
        internal const string Shape_FreeFormPickManyInteraction = "FreeFormPickManyInteraction";
        internal const string Shape_DragDropInteraction = "DragDropInteraction";
        internal const string Shape_FreeFormHotspotInteraction = "FreeFormHotspotInteraction";
        internal const string Shape_HotspotInteraction = "HotspotInteraction";
        internal const string Shape_LikertInteraction = "LikertInteraction";
        internal const string Shape_WordBankInteraction = "WordBankInteraction";
        internal const string Shape_WhichWordInteraction = "WhichWordInteraction";
        internal const string Shape_SequenceDragDropInteraction = "SequenceDragDropInteraction";
        internal const string Shape_RankingDragDropInteraction = "RankingDragDropInteraction";
        internal const string Shape_SequenceDropDownInteraction = "SequenceDropDownInteraction";
        internal const string Shape_RankingDropDownInteraction = "RankingDropDownInteraction";
        internal const string Shape_MatchingDropDownInteraction = "MatchingDropDownInteraction";
        internal const string Shape_MatchingDragDropInteraction = "MatchingDragDropInteraction";
        internal const string Shape_DragDropPanel = "DragDropPanel";
        /// <summary>
        /// Group, Picture and HotspotPicture are three separate values. HotspotPicture contains the
        /// text of Picture but does not equal it.
        /// </summary>
        internal const string Shape_Group = "Group";
        internal const string Shape_Picture = "Picture";
        internal const string Shape_HotspotPicture = "HotspotPicture";
        /// <summary>
        /// The value carries a Shape suffix that the identifier lacks, so the text to match is
        /// "CharacterShape", not "Character".
        /// </summary>
        internal const string Shape_Character = "CharacterShape";
        internal const string Shape_Sound = "Sound";
        internal const string Shape_RadioButtonShape = "RadioButtonShape";
        internal const string Shape_CheckBoxShape = "CheckBoxShape";
        /// <summary>
        /// The three Hotspot shape values share the "Hotspot" prefix with Shape_HotspotPicture and
        /// Shape_HotspotInteraction above. A prefix test would catch all five, while equality picks
        /// out one.
        /// </summary>
        internal const string Shape_HotspotOval = "HotspotOval";
        internal const string Shape_HotspotRectangle = "HotspotRectangle";
        internal const string Shape_HotspotPolygon = "HotspotPolygon";
        /// <summary>
        /// Shape_ButtonPlaceholder, Shape_LinePlaceholder and Shape_RoundedRectanglePlaceholder all
        /// end with this text. An equality test against "Placeholder" matches none of them, while
        /// an EndsWith test would match all four.
        /// </summary>
        internal const string Shape_Placeholder = "Placeholder";
        internal const string Shape_ButtonPlaceholder = "ButtonPlaceholder";
        internal const string Shape_ResultVarTextBox = "ResultVarTextBox";
        internal const string Shape_ResultButtonShape = "ResultButtonShape";
        /// <summary>
        /// The three ClickableArea values end in Shape, like most drawing kinds here, and differ
        /// only in the word before it: Oval, Rectangle or Freeform.
        /// </summary>
        internal const string Shape_ClickableAreaOvalShape = "ClickableAreaOvalShape";
        internal const string Shape_ClickableAreaRectangleShape = "ClickableAreaRectangleShape";
        internal const string Shape_ClickableAreaFreeformShape = "ClickableAreaFreeformShape";
        internal const string Shape_FeedbackTextBox = "FeedbackTextBox";
        /// <summary>
        /// The value spells "FeedBack" with a capital B, unlike its identifier and unlike
        /// Shape_FeedbackTextBox just above. With case-sensitive comparison, "FeedbackButtonShape"
        /// would not equal it.
        /// </summary>
        internal const string Shape_FeedbackButtonShape = "FeedBackButtonShape";
        /// <summary>
        /// Callout kinds run from here through Shape_LineCallout3BorderAndAccentBarShape. Most of
        /// them have a Renderer_ constant below whose value is this value followed by "Renderer",
        /// for example "OvalCalloutShape" and "OvalCalloutShapeRenderer".
        /// </summary>
        internal const string Shape_RectangularCalloutShape = "RectangularCalloutShape";
        internal const string Shape_RoundedRectangularCalloutShape = "RoundedRectangularCalloutShape";
        internal const string Shape_OvalCalloutShape = "OvalCalloutShape";
        internal const string Shape_CloudCalloutShape = "CloudCalloutShape";
        internal const string Shape_LegacyRectangularCalloutShape = "LegacyRectangularCalloutShape";
        internal const string Shape_LegacyRoundedRectangularCalloutShape = "LegacyRoundedRectangularCalloutShape";
        internal const string Shape_LegacyOvalCalloutShape = "LegacyOvalCalloutShape";
        /// <summary>
        /// The identifier has no digit, but the value is "LineCallout1Shape", which is the text
        /// Renderer_LineCallout1ShapeRenderer builds on. Shape_LineCalloutAccentBarShape two lines
        /// down works the same way, while the NoBorder and BorderAndAccentBar identifiers include
        /// the 1.
        /// </summary>
        internal const string Shape_LineCalloutShape = "LineCallout1Shape";
        internal const string Shape_LineCallout2Shape = "LineCallout2Shape";
        internal const string Shape_LineCallout3Shape = "LineCallout3Shape";
        /// <summary>
        /// The value reads "LineCallout1AccentBarShape" even though the identifier leaves out the
        /// digit. Match on the value.
        /// </summary>
        internal const string Shape_LineCalloutAccentBarShape = "LineCallout1AccentBarShape";
        internal const string Shape_LineCallout2AccentBarShape = "LineCallout2AccentBarShape";
        internal const string Shape_LineCallout3AccentBarShape = "LineCallout3AccentBarShape";
        internal const string Shape_LineCallout1NoBorderShape = "LineCallout1NoBorderShape";
        internal const string Shape_LineCallout2NoBorderShape = "LineCallout2NoBorderShape";
        internal const string Shape_LineCallout3NoBorderShape = "LineCallout3NoBorderShape";
        internal const string Shape_LineCallout1BorderAndAccentBarShape = "LineCallout1BorderAndAccentBarShape";
        internal const string Shape_LineCallout2BorderAndAccentBarShape = "LineCallout2BorderAndAccentBarShape";
        internal const string Shape_LineCallout3BorderAndAccentBarShape = "LineCallout3BorderAndAccentBarShape";
        /// <summary>
        /// Explosion, star and math-symbol kinds. Each of these nine values has a matching
        /// Renderer_ entry below, formed by appending "Renderer".
        /// </summary>
        internal const string Shape_Explosion1Shape = "Explosion1Shape";
        internal const string Shape_Explosion2Shape = "Explosion2Shape";
        internal const string Shape_StarShape = "StarShape";
        internal const string Shape_PlusShape = "PlusShape";
        internal const string Shape_MinusShape = "MinusShape";
        internal const string Shape_MultiplyShape = "MultiplyShape";
        internal const string Shape_DivisionShape = "DivisionShape";
        internal const string Shape_EqualShape = "EqualShape";
        internal const string Shape_NotEqualShape = "NotEqualShape";
        /// <summary>
        /// Shape_RoundedRectanglePlaceholder two lines down is a separate string from both
        /// Shape_RoundedRectangleShape and Shape_Placeholder, so matching one of the three never
        /// matches another.
        /// </summary>
        internal const string Shape_RectangleShape = "RectangleShape";
        internal const string Shape_RoundedRectangleShape = "RoundedRectangleShape";
        internal const string Shape_RoundedRectanglePlaceholder = "RoundedRectanglePlaceholder";
        internal const string Shape_SnipSingleCornerShape = "SnipSingleCornerShape";
        internal const string Shape_SnipSameSideCornerShape = "SnipSameSideCornerShape";
        internal const string Shape_SnipDiagonalCornerShape = "SnipDiagonalCornerShape";
        internal const string Shape_SnipAndRoundSingleCornerShape = "SnipAndRoundSingleCornerShape";
        internal const string Shape_RoundSingleCornerShape = "RoundSingleCornerShape";
        internal const string Shape_RoundSameSideCornerShape = "RoundSameSideCornerShape";
        internal const string Shape_RoundDiagonalCornerShape = "RoundDiagonalCornerShape";
        internal const string Shape_TrapezoidShape = "TrapezoidShape";
        internal const string Shape_ParallelogramShape = "ParallelogramShape";
        internal const string Shape_RightTriangleShape = "RightTriangleShape";
        internal const string Shape_TriangleShape = "TriangleShape";
        internal const string Shape_OvalShape = "OvalShape";
        internal const string Shape_DiamondShape = "DiamondShape";
        internal const string Shape_PolygonShape = "PolygonShape";
        internal const string Shape_PieShape = "PieShape";
        internal const string Shape_ChordShape = "ChordShape";
        internal const string Shape_FrameShape = "FrameShape";
        internal const string Shape_HalfFrameShape = "HalfFrameShape";
        internal const string Shape_LShape = "LShape";
        internal const string Shape_DiagonalStripeShape = "DiagonalStripeShape";
        internal const string Shape_CrossShape = "CrossShape";
        internal const string Shape_PlaqueShape = "PlaqueShape";
        internal const string Shape_CanShape = "CanShape";
        internal const string Shape_CubeShape = "CubeShape";
        internal const string Shape_BevelShape = "BevelShape";
        internal const string Shape_DonutShape = "DonutShape";
        internal const string Shape_NoSymbolShape = "NoSymbolShape";
        internal const string Shape_BlockArcShape = "BlockArcShape";
        internal const string Shape_FoldedCornerShape = "FoldedCornerShape";
        internal const string Shape_SmileyFaceShape = "SmileyFaceShape";
        internal const string Shape_LightningBoltShape = "LightningBoltShape";
        internal const string Shape_MoonShape = "MoonShape";
        internal const string Shape_ArcShape = "ArcShape";
        internal const string Shape_CheckMarkShape = "CheckMarkShape";
        internal const string Shape_RightArrowShape = "RightArrowShape";
        internal const string Shape_LeftArrowShape = "LeftArrowShape";
        internal const string Shape_UpArrowShape = "UpArrowShape";
        internal const string Shape_DownArrowShape = "DownArrowShape";
        internal const string Shape_LeftRightArrowShape = "LeftRightArrowShape";
        internal const string Shape_UpDownArrowShape = "UpDownArrowShape";
        internal const string Shape_StripedRightArrowShape = "StripedRightArrowShape";
        internal const string Shape_NotchedRightArrowShape = "NotchedRightArrowShape";
        internal const string Shape_PentagonArrowShape = "PentagonArrowShape";
        internal const string Shape_ChevronShape = "ChevronShape";
        /// <summary>
        /// Shape_TextBox is a substring of Shape_TextBoxControl, Shape_FeedbackTextBox,
        /// Shape_ResultVarTextBox and other values, so only exact equality picks out the plain text
        /// box.
        /// </summary>
        internal const string Shape_TextBox = "TextBox";
        internal const string Shape_CenteredTitleBox = "CenteredTitleBox";
        internal const string Shape_TextBoxControl = "TextBoxControl";
        internal const string Shape_InteractionTitleTextBox = "InteractionTitleTextBox";
        internal const string Shape_QMResultsTextBox = "QMResultsTextBox";
        internal const string Shape_ResultsDecision = "ResultsDecision";
        internal const string Shape_Explanation = "Explanation";
        internal const string Shape_TextEntryChoiceContainer = "TextEntryChoiceContainer";
        internal const string Shape_Video = "Video";
        /// <summary>
        /// As with Shape_Character, the value adds a Shape suffix: the text to match is
        /// "WebObjectShape".
        /// </summary>
        internal const string Shape_WebObject = "WebObjectShape";
        internal const string Shape_WordBankItem = "WordBankItem";
        /// <summary>
        /// Same text as Shape_MatchingDragDropDropArea above; the two identifiers are
        /// interchangeable in comparisons but cannot both be case labels in one switch.
        /// </summary>
        internal const string Shape_MatchingDDDropArea = "MatchingDDDropArea";
        /// <summary>
        /// Same text as Shape_MatchingDragDropDragItem above, with the same switch limit.
        /// </summary>
        internal const string Shape_MatchingDDDragItem = "MatchingDDDragItem";
        internal const string Shape_LikertScaleLabel = "LikertScaleLabel";
        internal const string Shape_LikertStatement = "LikertStatement";
        /// <summary>
        /// Differs from Shape_WordBankDropSpot only by the trailing "SL". An ordinal equality test
        /// separates the two, but a StartsWith test on "WordBankDropSpot" would accept both.
        /// </summary>
        internal const string Shape_WordBankDropSpotSL = "WordBankDropSpotSL";
        internal const string Shape_SequenceDragDropItem = "SequenceDragDropItem";
        /// <summary>
        /// Each Renderer_ value is the value of a Shape_ constant above followed by "Renderer"; for
        /// example "RoundedRectangleShape" becomes "RoundedRectangleShapeRenderer". The list covers
        /// a subset of the shape kinds: rounded and snipped rectangles, basic geometry, block
        /// arrows, math symbols, explosions, the star and the callouts. Removing the last eight
        /// characters of any of these values gives a Shape_ value.
        /// </summary>
        internal const string Renderer_RoundedRectangleShapeRenderer = "RoundedRectangleShapeRenderer";
        internal const string Renderer_SnipSingleCornerShapeRenderer = "SnipSingleCornerShapeRenderer";
        internal const string Renderer_SnipSameSideCornerShapeRenderer = "SnipSameSideCornerShapeRenderer";
        internal const string Renderer_SnipDiagonalCornerShapeRenderer = "SnipDiagonalCornerShapeRenderer";
        internal const string Renderer_SnipAndRoundSingleCornerShapeRenderer = "SnipAndRoundSingleCornerShapeRenderer";
        internal const string Renderer_RoundSingleCornerShapeRenderer = "RoundSingleCornerShapeRenderer";
        internal const string Renderer_RoundSameSideCornerShapeRenderer = "RoundSameSideCornerShapeRenderer";
        internal const string Renderer_RoundDiagonalCornerShapeRenderer = "RoundDiagonalCornerShapeRenderer";
        internal const string Renderer_OvalShapeRenderer = "OvalShapeRenderer";
        internal const string Renderer_TriangleShapeRenderer = "TriangleShapeRenderer";
        internal const string Renderer_RightTriangleShapeRenderer = "RightTriangleShapeRenderer";
        internal const string Renderer_ParallelogramShapeRenderer = "ParallelogramShapeRenderer";
        internal const string Renderer_TrapezoidShapeRenderer = "TrapezoidShapeRenderer";
        internal const string Renderer_DiamondShapeRenderer = "DiamondShapeRenderer";
        internal const string Renderer_PolygonShapeRenderer = "PolygonShapeRenderer";
        internal const string Renderer_FrameShapeRenderer = "FrameShapeRenderer";
        internal const string Renderer_HalfFrameShapeRenderer = "HalfFrameShapeRenderer";
        /// <summary>
        /// The value is "LShapeRenderer", built from Shape_LShape's value "LShape", not from a name
        /// ending in "ShapeShape".
        /// </summary>
        internal const string Renderer_LShapeRenderer = "LShapeRenderer";
        internal const string Renderer_DiagonalStripeShapeRenderer = "DiagonalStripeShapeRenderer";
        internal const string Renderer_CrossShapeRenderer = "CrossShapeRenderer";
        internal const string Renderer_PlaqueShapeRenderer = "PlaqueShapeRenderer";
        internal const string Renderer_CanShapeRenderer = "CanShapeRenderer";
        internal const string Renderer_CubeShapeRenderer = "CubeShapeRenderer";
        internal const string Renderer_BevelShapeRenderer = "BevelShapeRenderer";
        internal const string Renderer_DonutShapeRenderer = "DonutShapeRenderer";
        internal const string Renderer_NoSymbolShapeRenderer = "NoSymbolShapeRenderer";
        internal const string Renderer_FoldedCornerShapeRenderer = "FoldedCornerShapeRenderer";
        internal const string Renderer_SmileyFaceShapeRenderer = "SmileyFaceShapeRenderer";
        internal const string Renderer_LightningBoltShapeRenderer = "LightningBoltShapeRenderer";
        internal const string Renderer_MoonShapeRenderer = "MoonShapeRenderer";
        internal const string Renderer_RightArrowShapeRenderer = "RightArrowShapeRenderer";
        internal const string Renderer_LeftArrowShapeRenderer = "LeftArrowShapeRenderer";
        internal const string Renderer_UpArrowShapeRenderer = "UpArrowShapeRenderer";
        internal const string Renderer_DownArrowShapeRenderer = "DownArrowShapeRenderer";
        internal const string Renderer_LeftRightArrowShapeRenderer = "LeftRightArrowShapeRenderer";
        internal const string Renderer_UpDownArrowShapeRenderer = "UpDownArrowShapeRenderer";
        internal const string Renderer_StripedRightArrowShapeRenderer = "StripedRightArrowShapeRenderer";
        internal const string Renderer_NotchedRightArrowShapeRenderer = "NotchedRightArrowShapeRenderer";
        internal const string Renderer_PentagonArrowShapeRenderer = "PentagonArrowShapeRenderer";
        internal const string Renderer_ChevronShapeRenderer = "ChevronShapeRenderer";
        internal const string Renderer_PlusShapeRenderer = "PlusShapeRenderer";
        internal const string Renderer_MinusShapeRenderer = "MinusShapeRenderer";
        internal const string Renderer_MultiplyShapeRenderer = "MultiplyShapeRenderer";
        internal const string Renderer_DivisionShapeRenderer = "DivisionShapeRenderer";
        internal const string Renderer_EqualShapeRenderer = "EqualShapeRenderer";
        internal const string Renderer_NotEqualShapeRenderer = "NotEqualShapeRenderer";
        internal const string Renderer_Explosion1ShapeRenderer = "Explosion1ShapeRenderer";
        internal const string Renderer_Explosion2ShapeRenderer = "Explosion2ShapeRenderer";
        internal const string Renderer_StarShapeRenderer = "StarShapeRenderer";
        internal const string Renderer_RectangularCalloutShapeRenderer = "RectangularCalloutShapeRenderer";
        internal const string Renderer_RoundedRectangularCalloutShapeRenderer = "RoundedRectangularCalloutShapeRenderer";
        internal const string Renderer_OvalCalloutShapeRenderer = "OvalCalloutShapeRenderer";
        internal const string Renderer_LegacyRectangularCalloutShapeRenderer = "LegacyRectangularCalloutShapeRenderer";
        internal const string Renderer_LegacyRoundedRectangularCalloutShapeRenderer = "LegacyRoundedRectangularCalloutShapeRenderer";
        internal const string Renderer_LegacyOvalCalloutShapeRenderer = "LegacyOvalCalloutShapeRenderer";
        /// <summary>
        /// In every LineCallout renderer the digit comes right after "LineCallout", as in the
        /// Shape_ values. So "LineCallout1AccentBarShapeRenderer" without its "Renderer" suffix
        /// equals Shape_LineCalloutAccentBarShape, even though that identifier has no digit.
        /// </summary>
        internal const string Renderer_LineCallout1ShapeRenderer = "LineCallout1ShapeRenderer";
        internal const string Renderer_LineCallout2ShapeRenderer = "LineCallout2ShapeRenderer";
        internal const string Renderer_LineCallout3ShapeRenderer = "LineCallout3ShapeRenderer";
        internal const string Renderer_LineCallout1AccentBarShapeRenderer = "LineCallout1AccentBarShapeRenderer";
        internal const string Renderer_LineCallout2AccentBarShapeRenderer = "LineCallout2AccentBarShapeRenderer";
        internal const string Renderer_LineCallout3AccentBarShapeRenderer = "LineCallout3AccentBarShapeRenderer";
        internal const string Renderer_LineCallout1NoBorderShapeRenderer = "LineCallout1NoBorderShapeRenderer";
        internal const string Renderer_LineCallout2NoBorderShapeRenderer = "LineCallout2NoBorderShapeRenderer";
        internal const string Renderer_LineCallout3NoBorderShapeRenderer = "LineCallout3NoBorderShapeRenderer";
        internal const string Renderer_LineCallout1BorderAndAccentBarShapeRenderer = "LineCallout1BorderAndAccentBarShapeRenderer";
        internal const string Renderer_LineCallout2BorderAndAccentBarShapeRenderer = "LineCallout2BorderAndAccentBarShapeRenderer";
        internal const string Renderer_LineCallout3BorderAndAccentBarShapeRenderer = "LineCallout3BorderAndAccentBarShapeRenderer";
        /// <summary>
        /// A slide role name rather than a shape name. Under ordinal comparison, "feedback" in
        /// lower case would not match it.
        /// </summary>
        internal const string Slide_Role_Feedback = "Feedback";
        /// <summary>
        /// The two action names start with a lower-case letter ("submitInteraction", "adjustVar"),
        /// while Trigger_OnNextButtonClickStringEvent starts upper-case. Each has to be compared
        /// with its exact casing.
        /// </summary>
        internal const string Trigger_SubmitInteractionAction = "submitInteraction";
        internal const string Trigger_AdjustVarAction = "adjustVar";
        internal const string Trigger_OnNextButtonClickStringEvent = "OnNextButtonClick";
        /// <summary>
        /// Integer codes begin here. Default is 0, so an int field that was never assigned reads as
        /// ColorScheme_Default, because C# zero-initialises fields.
        /// </summary>
        internal const int ColorScheme_Default = 0;
        internal const int ColorScheme_Light = 1;
        internal const int ColorScheme_Dark = 2;
        /// <summary>
        /// Snap locations run from 0 to 4 with no gaps. Tile is 0, so a zeroed value means Tile
        /// rather than "not set".
        /// </summary>
        internal const int DragDropSnapLocation_Tile = 0;
        internal const int DragDropSnapLocation_StackRandom = 1;
        internal const int DragDropSnapLocation_StackOffset = 2;
        internal const int DragDropSnapLocation_SnapToCenter = 3;
        internal const int DragDropSnapLocation_Free = 4;

        /// <summary>
        /// Only two return modes exist. OutsideDropTarget is 0, so it is what a zeroed field holds.
        /// </summary>
        internal const int DragDropReturnMode_OutsideDropTarget = 0;
        internal const int DragDropReturnMode_OutsideCorrectDropTarget = 1;

        /// <summary>
        /// -1 marks NotSet so that 0 can mean None. A zero-initialised int therefore reads as None,
        /// not NotSet, and NotSet has to be assigned on purpose. VerticalAlign_, HorizontalAlign_
        /// and TextDirection_ below use the same -1 rule.
        /// </summary>
        internal const int CaptitalizationType_NotSet = -1;
        internal const int CaptitalizationType_None = 0;
        internal const int CaptitalizationType_SmallCaps = 1;
        internal const int CaptitalizationType_AllCaps = 2;

        /// <summary>
        /// Transitions start at 1 with None, and 0 is not a declared transition. Uncover (3 to 10)
        /// and Cover (14 to 21) list directions in the same order, so each Cover code is its
        /// Uncover code plus 11. For example, UncoverLeftUp 8 plus 11 gives CoverLeftUp 19.
        /// </summary>
        internal const int Transition_None = 1;
        internal const int Transition_FadeSmoothly = 2;
        internal const int Transition_UncoverDown = 3;
        internal const int Transition_UncoverLeft = 4;
        internal const int Transition_UncoverRight = 5;
        internal const int Transition_UncoverUp = 6;
        internal const int Transition_UncoverLeftDown = 7;
        internal const int Transition_UncoverLeftUp = 8;
        internal const int Transition_UncoverRightDown = 9;
        internal const int Transition_UncoverRightUp = 10;
        internal const int Transition_BoxIn = 11;
        internal const int Transition_BoxOut = 12;
        internal const int Transition_NewsFlash = 13;
        internal const int Transition_CoverDown = 14;
        internal const int Transition_CoverLeft = 15;
        internal const int Transition_CoverRight = 16;
        internal const int Transition_CoverUp = 17;
        internal const int Transition_CoverLeftDown = 18;
        internal const int Transition_CoverLeftUp = 19;
        internal const int Transition_CoverRightDown = 20;
        internal const int Transition_CoverRightUp = 21;

        /// <summary>
        /// Speeds run from 1 (VerySlow) to 5 (VeryFast), one higher than ShapeAnimationSpeed_,
        /// which runs from 0 to 4. Medium is 3 here and 2 there, so moving a speed between the two
        /// groups means subtracting or adding 1.
        /// </summary>
        internal const int TransitionSpeed_VerySlow = 1;
        internal const int TransitionSpeed_Slow = 2;
        internal const int TransitionSpeed_Medium = 3;
        internal const int TransitionSpeed_Fast = 4;
        internal const int TransitionSpeed_VeryFast = 5;

        /// <summary>
        /// Each of the three Browser groups starts at 0 with its current or default choice. Zeroed
        /// settings therefore select the current window, default controls and default size.
        /// </summary>
        internal const int BrowserWindowType_Current = 0;
        internal const int BrowserWindowType_New = 1;

        internal const int BrowserControls_Default = 0;
        internal const int BrowserControls_NoAddressBar = 1;
        internal const int BrowserControls_NoControls = 2;

        internal const int BrowserWindowSize_Default = 0;
        internal const int BrowserWindowSize_FullScreen = 1;
        /// <summary>
        /// Custom is 2, and the group offers no other size besides Default and FullScreen.
        /// </summary>
        internal const int BrowserWindowSize_Custom = 2;

        /// <summary>
        /// The first four fill codes, Default 0, None 1, Solid 2 and Gradient 3, have the same
        /// names and numbers as the LineType_ codes below. Only fills go on to Picture 4, Pattern 5
        /// and Slide 6.
        /// </summary>
        internal const int FillType_Default = 0;
        internal const int FillType_None = 1;
        internal const int FillType_Solid = 2;
        internal const int FillType_Gradient = 3;
        internal const int FillType_Picture = 4;
        internal const int FillType_Pattern = 5;
        internal const int FillType_Slide = 6;

        /// <summary>
        /// These four agree with FillType_ for 0 to 3, so a line code and a fill code can be
        /// compared by number within that range. Line codes above 3 have no name here.
        /// </summary>
        internal const int LineType_Default = 0;
        internal const int LineType_None = 1;
        internal const int LineType_Solid = 2;
        internal const int LineType_Gradient = 3;

        /// <summary>
        /// Custom is 0 and None is 1, with NoShadow a separate value, 2, so a test for one does not
        /// catch the other. Offset presets (3 to 11) and Inside presets (12 to 20) are both
        /// three-by-three grids with the centre in the middle (7 and 16). Offset runs from bottom
        /// right to top left and Inside from top left to bottom right, so the same side sits at
        /// mirrored positions: OffsetTop is 10 (7 + 3) and InsideTop is 13 (16 - 3).
        /// </summary>
        internal const int ShadowPreset_Custom = 0;
        internal const int ShadowPreset_None = 1;
        internal const int ShadowPreset_NoShadow = 2;
        internal const int ShadowPreset_OffsetDiagonalBottomRight = 3;
        internal const int ShadowPreset_OffsetBottom = 4;
        internal const int ShadowPreset_OffsetDiagonalBottomLeft = 5;
        internal const int ShadowPreset_OffsetRight = 6;
        internal const int ShadowPreset_OffsetCenter = 7;
        internal const int ShadowPreset_OffsetLeft = 8;
        internal const int ShadowPreset_OffsetDiagonalTopRight = 9;
        internal const int ShadowPreset_OffsetTop = 10;
        internal const int ShadowPreset_OffsetDiagonalTopLeft = 11;
        internal const int ShadowPreset_InsideDiagonalTopLeft = 12;
        internal const int ShadowPreset_InsideTop = 13;
        internal const int ShadowPreset_InsideDiagonalTopRight = 14;
        internal const int ShadowPreset_InsideLeft = 15;
        internal const int ShadowPreset_InsideCenter = 16;
        internal const int ShadowPreset_InsideRight = 17;
        internal const int ShadowPreset_InsideDiagonalBottomLeft = 18;
        internal const int ShadowPreset_InsideBottom = 19;
        internal const int ShadowPreset_InsideDiagonalBottomRight = 20;
        /// <summary>
        /// The last five presets hold the two upper perspective shadows, Below, and the two lower
        /// ones, in that order.
        /// </summary>
        internal const int ShadowPreset_PerspectiveDiagonalUpperLeft = 21;
        internal const int ShadowPreset_PerspectiveDiagonalUpperRight = 22;
        internal const int ShadowPreset_Below = 23;
        internal const int ShadowPreset_PerspectiveDiagonalLowerLeft = 24;
        internal const int ShadowPreset_PerspectiveDiagonalLowerRight = 25;

        /// <summary>
        /// Default 0, Custom 1 and None 2 come before the presets. GlowType_, SoftEdgeType_ and
        /// PictureRecolor_ open the same way. The presets go Tight, Half, Full in three rounds (no
        /// suffix, then 5, then 10), so the code is 3 + 3 × round + position. For example, Half5 is
        /// 3 + 3 + 1 = 7, and Full10 is 3 + 6 + 2 = 11.
        /// </summary>
        internal const int ReflectionType_Default = 0;
        internal const int ReflectionType_Custom = 1;
        internal const int ReflectionType_None = 2;
        internal const int ReflectionType_Tight = 3;
        internal const int ReflectionType_Half = 4;
        internal const int ReflectionType_Full = 5;
        internal const int ReflectionType_Tight5 = 6;
        internal const int ReflectionType_Half5 = 7;
        internal const int ReflectionType_Full5 = 8;
        internal const int ReflectionType_Tight10 = 9;
        internal const int ReflectionType_Half10 = 10;
        internal const int ReflectionType_Full10 = 11;

        /// <summary>
        /// Glow presets come in four size rounds of six accents each, with suffixes 7, 11, 15 and
        /// 24. The code is 3 + 6 × round + (accent - 1). For example, Accent4_15 is in round 2, so
        /// 3 + 12 + 3 = 18. The suffix numbers themselves never appear in the codes.
        /// </summary>
        internal const int GlowType_Default = 0;
        internal const int GlowType_Custom = 1;
        internal const int GlowType_None = 2;
        internal const int GlowType_Accent1_7 = 3;
        internal const int GlowType_Accent2_7 = 4;
        internal const int GlowType_Accent3_7 = 5;
        internal const int GlowType_Accent4_7 = 6;
        internal const int GlowType_Accent5_7 = 7;
        internal const int GlowType_Accent6_7 = 8;
        internal const int GlowType_Accent1_11 = 9;
        internal const int GlowType_Accent2_11 = 10;
        internal const int GlowType_Accent3_11 = 11;
        internal const int GlowType_Accent4_11 = 12;
        internal const int GlowType_Accent5_11 = 13;
        internal const int GlowType_Accent6_11 = 14;
        internal const int GlowType_Accent1_15 = 15;
        internal const int GlowType_Accent2_15 = 16;
        internal const int GlowType_Accent3_15 = 17;
        internal const int GlowType_Accent4_15 = 18;
        internal const int GlowType_Accent5_15 = 19;
        internal const int GlowType_Accent6_15 = 20;
        internal const int GlowType_Accent1_24 = 21;
        internal const int GlowType_Accent2_24 = 22;
        internal const int GlowType_Accent3_24 = 23;
        internal const int GlowType_Accent4_24 = 24;
        internal const int GlowType_Accent5_24 = 25;
        internal const int GlowType_Accent6_24 = 26;

        /// <summary>
        /// The preset codes are positions, not pixel widths: Soft1px is 3 and Soft67px is 8. A
        /// width cannot be read off the code by arithmetic; it has to be taken from which constant
        /// matched.
        /// </summary>
        internal const int SoftEdgeType_Default = 0;
        internal const int SoftEdgeType_Custom = 1;
        internal const int SoftEdgeType_None = 2;
        internal const int SoftEdgeType_Soft1px = 3;
        internal const int SoftEdgeType_Soft3px = 4;
        internal const int SoftEdgeType_Soft7px = 5;
        internal const int SoftEdgeType_Soft13px = 6;
        internal const int SoftEdgeType_Soft33px = 7;
        internal const int SoftEdgeType_Soft67px = 8;

        /// <summary>
        /// Normal sits at 6. The code minus 6 counts steps of ten percent, negative for Lighter and
        /// positive for Darker. For example, Darker30 is 9, and 9 - 6 = 3 steps; Lighter40 is 2,
        /// and 2 - 6 = -4 steps.
        /// </summary>
        internal const int PictureBrightness_Default = 0;
        internal const int PictureBrightness_Custom = 1;
        internal const int PictureBrightness_Lighter40 = 2;
        internal const int PictureBrightness_Lighter30 = 3;
        internal const int PictureBrightness_Lighter20 = 4;
        internal const int PictureBrightness_Lighter10 = 5;
        internal const int PictureBrightness_Normal = 6;
        internal const int PictureBrightness_Darker10 = 7;
        internal const int PictureBrightness_Darker20 = 8;
        internal const int PictureBrightness_Darker30 = 9;
        internal const int PictureBrightness_Darker40 = 10;

        /// <summary>
        /// This group is laid out like PictureBrightness_, with Normal at 6. Increase takes the
        /// lower codes and Decrease the higher ones, so Increase20 is 4 (6 - 2) and Decrease30 is 9
        /// (6 + 3).
        /// </summary>
        internal const int PictureContrast_Default = 0;
        internal const int PictureContrast_Custom = 1;
        internal const int PictureContrast_Increase40 = 2;
        internal const int PictureContrast_Increase30 = 3;
        internal const int PictureContrast_Increase20 = 4;
        internal const int PictureContrast_Increase10 = 5;
        internal const int PictureContrast_Normal = 6;
        internal const int PictureContrast_Decrease10 = 7;
        internal const int PictureContrast_Decrease20 = 8;
        internal const int PictureContrast_Decrease30 = 9;
        internal const int PictureContrast_Decrease40 = 10;

        /// <summary>
        /// The Dark variants run from 7 to 13 and the Light variants from 14 to 20. Each block
        /// lists the background first and then Accent1 to Accent6, so every Light code is its Dark
        /// code plus 7. For example, Accent3Dark 10 pairs with Accent3Light 17.
        /// </summary>
        internal const int PictureRecolor_Default = 0;
        internal const int PictureRecolor_Custom = 1;
        internal const int PictureRecolor_None = 2;
        internal const int PictureRecolor_Grayscale = 3;
        internal const int PictureRecolor_Sepia = 4;
        internal const int PictureRecolor_Washout = 5;
        internal const int PictureRecolor_BlackAndWhite = 6;
        internal const int PictureRecolor_BackgroundDark = 7;
        internal const int PictureRecolor_Accent1Dark = 8;
        internal const int PictureRecolor_Accent2Dark = 9;
        internal const int PictureRecolor_Accent3Dark = 10;
        internal const int PictureRecolor_Accent4Dark = 11;
        internal const int PictureRecolor_Accent5Dark = 12;
        internal const int PictureRecolor_Accent6Dark = 13;
        internal const int PictureRecolor_BackgroundLight = 14;
        internal const int PictureRecolor_Accent1Light = 15;
        internal const int PictureRecolor_Accent2Light = 16;
        internal const int PictureRecolor_Accent3Light = 17;
        internal const int PictureRecolor_Accent4Light = 18;
        internal const int PictureRecolor_Accent5Light = 19;
        internal const int PictureRecolor_Accent6Light = 20;

        /// <summary>
        /// Default 0 and Normal 1 come first here, while BlendOperation_ below has no Default and
        /// starts with SourceCopy 0. Names the two groups share carry different numbers: Multiply
        /// is 3 here and 8 there, Screen is 8 here and 11 there. A plain cast from one group to the
        /// other would therefore change the meaning.
        /// </summary>
        internal const int BlendMode_Default = 0;
        internal const int BlendMode_Normal = 1;
        internal const int BlendMode_Overlay = 2;
        internal const int BlendMode_Multiply = 3;
        internal const int BlendMode_Darken = 4;
        internal const int BlendMode_ColorBurn = 5;
        internal const int BlendMode_LinearBurn = 6;
        internal const int BlendMode_Lighten = 7;
        internal const int BlendMode_Screen = 8;
        internal const int BlendMode_ColorDodge = 9;
        internal const int BlendMode_LinearDodge = 10;
        internal const int BlendMode_SoftLight = 11;
        internal const int BlendMode_HardLight = 12;
        internal const int BlendMode_VividLight = 13;
        internal const int BlendMode_LinearLight = 14;
        internal const int BlendMode_PinLight = 15;
        internal const int BlendMode_HardMix = 16;
        internal const int BlendMode_Difference = 17;
        internal const int BlendMode_Exclusion = 18;

        /// <summary>
        /// Codes 0 to 6 are the Source, MergePaint and NotSourceErase kinds. Codes 7 to 22 are
        /// named blends, ending with Hue, Saturation, Color and Luminosity, none of which appears
        /// among the BlendMode_ names.
        /// </summary>
        internal const int BlendOperation_SourceCopy = 0;
        internal const int BlendOperation_MergePaint = 1;
        internal const int BlendOperation_NotSourceErase = 2;
        internal const int BlendOperation_SourceAnd = 3;
        internal const int BlendOperation_SourceErase = 4;
        internal const int BlendOperation_SourceInvert = 5;
        internal const int BlendOperation_SourcePaint = 6;
        internal const int BlendOperation_Darken = 7;
        internal const int BlendOperation_Multiply = 8;
        internal const int BlendOperation_ColorBurn = 9;
        internal const int BlendOperation_Lighten = 10;
        internal const int BlendOperation_Screen = 11;
        internal const int BlendOperation_ColorDodge = 12;
        internal const int BlendOperation_Overlay = 13;
        internal const int BlendOperation_SoftLight = 14;
        internal const int BlendOperation_HardLight = 15;
        internal const int BlendOperation_PinLight = 16;
        internal const int BlendOperation_Difference = 17;
        internal const int BlendOperation_Exclusion = 18;
        internal const int BlendOperation_Hue = 19;
        internal const int BlendOperation_Saturation = 20;
        internal const int BlendOperation_Color = 21;
        internal const int BlendOperation_Luminosity = 22;

        /// <summary>
        /// Unknown is 0, and the codes then jump to 2, so no codec here has the value 1. The two
        /// MP4 entries stand apart at 10000 and 10001. Every declared MP4 code is at least 10000,
        /// and every other code is at most 6.
        /// </summary>
        internal const int VideoCodec_Unknown = 0;
        internal const int VideoCodec_SorensonH263 = 2;
        internal const int VideoCodec_ScreenVideo = 3;
        internal const int VideoCodec_On2Vp6 = 4;
        internal const int VideoCodec_On2Vp6WithAlpha = 5;
        internal const int VideoCodec_ScreenVideo2 = 6;
        internal const int VideoCodec_MP4_Unknown = 10000;
        internal const int VideoCodec_MP4_H264 = 10001;

        /// <summary>
        /// Custom is 0, so a zeroed field reads as Custom, not as Automatically.
        /// </summary>
        internal const int PlayMovie_Custom = 0;
        internal const int PlayMovie_Automatically = 1;
        internal const int PlayMovie_WhenClicked = 2;
        internal const int PlayMovie_FromTrigger = 3;
        internal const int PlayMovie_AcrossSlides = 4;

        internal const int VideoDisplayMode_InSlide = 0;
        internal const int VideoDisplayMode_InNewBrowserWindow = 1;

        /// <summary>
        /// Source types run from 0 (Local) to 3 with no gaps.
        /// </summary>
        internal const int VideoSourceType_Local = 0;
        internal const int VideoSourceType_Online = 1;
        internal const int VideoSourceType_YouTube = 2;
        internal const int VideoSourceType_Screenr = 3;

        internal const int VideoThumbnailType_Internal = 0;
        internal const int VideoThumbnailType_Custom = 1;

        internal const int VideoMode_Video = 0;

        /// <summary>
        /// None is 0. EqualTo 1 and Between 2 have negated forms at the end of the group,
        /// NotEqualTo 7 and NotBetween 8, each six higher. These numbers differ from the
        /// TriggerConditionItemOperator_ codes for the same comparisons: GreaterThan is 3 here and
        /// 7 there.
        /// </summary>
        internal const int InteractionNumericCompareType_None = 0;
        internal const int InteractionNumericCompareType_EqualTo = 1;
        internal const int InteractionNumericCompareType_Between = 2;
        internal const int InteractionNumericCompareType_GreaterThan = 3;
        internal const int InteractionNumericCompareType_GreaterThanOrEqualTo = 4;
        internal const int InteractionNumericCompareType_LessThan = 5;
        internal const int InteractionNumericCompareType_LessThanOrEqualTo = 6;
        internal const int InteractionNumericCompareType_NotEqualTo = 7;
        internal const int InteractionNumericCompareType_NotBetween = 8;

        /// <summary>
        /// The values 1, 2 and 4 are single bits, and FeedbackType_ and ScoreType_ below use the
        /// same three numbers. None is 1, not 0, so a zero value matches no name in the group. A
        /// test such as (value &amp; 4) != 0 singles out ByChoice, and 2 | 4 = 6 would hold both
        /// non-None bits.
        /// </summary>
        internal const int InteractionBranchType_None = 1;
        internal const int InteractionBranchType_ByInteraction = 2;
        internal const int InteractionBranchType_ByChoice = 4;

        /// <summary>
        /// Player is 0. The other four codes name a mouse or keyboard event, from OnClick 1 to
        /// OnKeyPress 4.
        /// </summary>
        internal const int InteractionSubmissionType_Player = 0;
        internal const int InteractionSubmissionType_OnClick = 1;
        internal const int InteractionSubmissionType_OnDoubleClick = 2;
        internal const int InteractionSubmissionType_OnRightClick = 3;
        internal const int InteractionSubmissionType_OnKeyPress = 4;

        /// <summary>
        /// From One to Ten, each code equals its count, so the code can serve directly as a number
        /// of attempts. Unlimited is 10000, not 0 or -1, so comparing it numerically with a count
        /// of attempts used stays false for any count below 10000.
        /// </summary>
        internal const int Attempts_One = 1;
        internal const int Attempts_Two = 2;
        internal const int Attempts_Three = 3;
        internal const int Attempts_Four = 4;
        internal const int Attempts_Five = 5;
        internal const int Attempts_Six = 6;
        internal const int Attempts_Seven = 7;
        internal const int Attempts_Eight = 8;
        internal const int Attempts_Nine = 9;
        internal const int Attempts_Ten = 10;
        internal const int Attempts_Unlimited = 10000;

        internal const int FeedbackType_None = 1;
        internal const int FeedbackType_ByInteraction = 2;
        internal const int FeedbackType_ByChoice = 4;

        /// <summary>
        /// Scores use the same 1, 2 and 4 as the branch and feedback groups, but the 2 and 4
        /// entries are called Decision and Choice rather than ByInteraction and ByChoice.
        /// </summary>
        internal const int ScoreType_None = 1;
        internal const int ScoreType_Decision = 2;
        internal const int ScoreType_Choice = 4;

        /// <summary>
        /// None is 0, and the three fades take 1 to 3.
        /// </summary>
        internal const int ShapeEffect_None = 0;
        internal const int ShapeEffect_FadeInAndOut = 1;
        internal const int ShapeEffect_FadeIn = 2;
        internal const int ShapeEffect_FadeOut = 3;

        /// <summary>
        /// ShapeEntranceAnimation_ and ShapeExitAnimation_ match entry by entry from 0 to 7. They
        /// differ only at 6, GrowAndTurn against ShrinkAndTurn, so a code keeps its position when
        /// moved between the two groups.
        /// </summary>
        internal const int ShapeEntranceAnimation_Default = 0;
        internal const int ShapeEntranceAnimation_None = 1;
        internal const int ShapeEntranceAnimation_Fade = 2;
        internal const int ShapeEntranceAnimation_Grow = 3;
        internal const int ShapeEntranceAnimation_Fly = 4;
        internal const int ShapeEntranceAnimation_Spin = 5;
        internal const int ShapeEntranceAnimation_GrowAndTurn = 6;
        internal const int ShapeEntranceAnimation_Custom = 7;

        internal const int ShapeExitAnimation_Default = 0;
        internal const int ShapeExitAnimation_None = 1;
        internal const int ShapeExitAnimation_Fade = 2;
        internal const int ShapeExitAnimation_Grow = 3;
        internal const int ShapeExitAnimation_Fly = 4;
        internal const int ShapeExitAnimation_Spin = 5;
        internal const int ShapeExitAnimation_ShrinkAndTurn = 6;
        internal const int ShapeExitAnimation_Custom = 7;

        /// <summary>
        /// VerySlow is 0 here but 1 in TransitionSpeed_, so the two speed groups are one apart
        /// throughout.
        /// </summary>
        internal const int ShapeAnimationSpeed_VerySlow = 0;
        internal const int ShapeAnimationSpeed_Slow = 1;
        internal const int ShapeAnimationSpeed_Medium = 2;
        internal const int ShapeAnimationSpeed_Fast = 3;
        internal const int ShapeAnimationSpeed_VeryFast = 4;

        /// <summary>
        /// None is 0, AllAtOnce is 1 and ByFirstLevel is 2.
        /// </summary>
        internal const int ShapeAnimationLevel_None = 0;
        internal const int ShapeAnimationLevel_AllAtOnce = 1;
        internal const int ShapeAnimationLevel_ByFirstLevel = 2;

        /// <summary>
        /// Left 1, Right 2, Top 4 and Bottom 8 are single bits, and each corner is the OR of its
        /// two sides. TopLeft is 4 | 1 = 5, TopRight is 4 | 2 = 6, BottomLeft is 8 | 1 = 9 and
        /// BottomRight is 8 | 2 = 10. So (value &amp; 4) != 0 holds for every direction that
        /// includes Top, and None, 0, holds no bit.
        /// </summary>
        internal const int ShapeAnimationDirection_None = 0;
        internal const int ShapeAnimationDirection_Left = 1;
        internal const int ShapeAnimationDirection_Right = 2;
        internal const int ShapeAnimationDirection_Top = 4;
        internal const int ShapeAnimationDirection_TopLeft = 5;
        internal const int ShapeAnimationDirection_TopRight = 6;
        internal const int ShapeAnimationDirection_Bottom = 8;
        internal const int ShapeAnimationDirection_BottomLeft = 9;
        internal const int ShapeAnimationDirection_BottomRight = 10;

        internal const int LineCapType_Default = 0;
        internal const int LineCapType_Square = 1;
        internal const int LineCapType_Round = 2;
        internal const int LineCapType_Flat = 3;

        /// <summary>
        /// Custom is 0 in this group, as it is in LineDashType_, while most other groups here give
        /// 0 to Default.
        /// </summary>
        internal const int LineCompoundType_Custom = 0;
        internal const int LineCompoundType_Simple = 1;
        internal const int LineCompoundType_Double = 2;
        internal const int LineCompoundType_ThickThin = 3;
        internal const int LineCompoundType_ThinThick = 4;
        internal const int LineCompoundType_Triple = 5;

        /// <summary>
        /// Solid is 1 here but 2 in LineType_, so the two Solid codes cannot be compared as
        /// numbers.
        /// </summary>
        internal const int LineDashType_Custom = 0;
        internal const int LineDashType_Solid = 1;
        internal const int LineDashType_RoundDot = 2;
        internal const int LineDashType_SquareDot = 3;
        internal const int LineDashType_Dash = 4;
        internal const int LineDashType_DashDot = 5;
        internal const int LineDashType_LongDash = 6;
        internal const int LineDashType_LongDashDot = 7;
        internal const int LineDashType_LongDashDotDot = 8;

        internal const int LineJoinType_Default = 0;
        internal const int LineJoinType_Round = 1;
        internal const int LineJoinType_Bevel = 2;
        internal const int LineJoinType_Miter = 3;

        /// <summary>
        /// Default 0 and None 1 come before the five head shapes, 2 to 6.
        /// </summary>
        internal const int ArrowType_Default = 0;
        internal const int ArrowType_None = 1;
        internal const int ArrowType_Arrow = 2;
        internal const int ArrowType_OpenArrow = 3;
        internal const int ArrowType_StealthArrow = 4;
        internal const int ArrowType_DiamondArrow = 5;
        internal const int ArrowType_OvalArrow = 6;

        /// <summary>
        /// Size1 to Size9 each equal their own number, and Default is 0, below every real size.
        /// </summary>
        internal const int ArrowSize_Default = 0;
        internal const int ArrowSize_Size1 = 1;
        internal const int ArrowSize_Size2 = 2;
        internal const int ArrowSize_Size3 = 3;
        internal const int ArrowSize_Size4 = 4;
        internal const int ArrowSize_Size5 = 5;
        internal const int ArrowSize_Size6 = 6;
        internal const int ArrowSize_Size7 = 7;
        internal const int ArrowSize_Size8 = 8;
        internal const int ArrowSize_Size9 = 9;

        /// <summary>
        /// The slide entries (0 to 3) and the scene entries (5 to 8) line up in the same order:
        /// previous, next, specific, repeat. Each scene code is its slide code plus 5; for example,
        /// NextSlide 1 pairs with NextScene 6. NewSlide 4 has no scene partner. Unassigned 9 and
        /// Finish 10 close the group, so 0 means PreviousSlide rather than unassigned.
        /// </summary>
        internal const int ShapeBranchingType_PreviousSlide = 0;
        internal const int ShapeBranchingType_NextSlide = 1;
        internal const int ShapeBranchingType_Slide = 2;
        internal const int ShapeBranchingType_RepeatSlide = 3;
        internal const int ShapeBranchingType_NewSlide = 4;
        internal const int ShapeBranchingType_PreviousScene = 5;
        internal const int ShapeBranchingType_NextScene = 6;
        internal const int ShapeBranchingType_Scene = 7;
        internal const int ShapeBranchingType_RepeatScene = 8;
        internal const int ShapeBranchingType_Unassigned = 9;
        internal const int ShapeBranchingType_Finish = 10;

        /// <summary>
        /// Default is 0, followed by the four gradient forms, 1 to 4.
        /// </summary>
        internal const int GradientType_Default = 0;
        internal const int GradientType_Linear = 1;
        internal const int GradientType_Radial = 2;
        internal const int GradientType_Rectangular = 3;
        internal const int GradientType_Path = 4;

        /// <summary>
        /// Default is 0. The percentage patterns take 1 to 12 in rising order, and the named
        /// patterns take 13 to 48. The codes are positions, so PatternType_FiftyPercent is 7, not
        /// 50.
        /// </summary>
        internal const int PatternType_Default = 0;
        internal const int PatternType_FivePercent = 1;
        internal const int PatternType_TenPercent = 2;
        internal const int PatternType_TwentyPercent = 3;
        internal const int PatternType_TwentyFivePercent = 4;
        internal const int PatternType_ThirtyPervent = 5;
        internal const int PatternType_FourtyPercent = 6;
        internal const int PatternType_FiftyPercent = 7;
        internal const int PatternType_SixtyPercent = 8;
        internal const int PatternType_SeventyPercent = 9;
        internal const int PatternType_SeventyFivePercent = 10;
        internal const int PatternType_EightyPercent = 11;
        internal const int PatternType_NintyPercent = 12;
        internal const int PatternType_LightDownwardDiagonal = 13;
        internal const int PatternType_LightUpwardDiagonal = 14;
        internal const int PatternType_DarkDownwardDiagonal = 15;
        internal const int PatternType_DarkUpwardDiagonal = 16;
        internal const int PatternType_WideDownwardDiagonal = 17;
        internal const int PatternType_WideUpdwardDiagonal = 18;
        internal const int PatternType_LightVertical = 19;
        internal const int PatternType_LightHorizontal = 20;
        internal const int PatternType_NarrowVertical = 21;
        internal const int PatternType_NarrowHorizontal = 22;
        internal const int PatternType_DarkVertical = 23;
        internal const int PatternType_DarkHorizontal = 24;
        internal const int PatternType_DashedDownwardDiagonal = 25;
        internal const int PatternType_DashedUpwardDiagonal = 26;
        internal const int PatternType_DashedHorizontal = 27;
        internal const int PatternType_DashedVertical = 28;
        internal const int PatternType_SmallConfetti = 29;
        internal const int PatternType_LargeConfetti = 30;
        internal const int PatternType_ZigZag = 31;
        internal const int PatternType_Wave = 32;
        internal const int PatternType_DiagonalBrick = 33;
        internal const int PatternType_HorizontalBrick = 34;
        internal const int PatternType_Weave = 35;
        internal const int PatternType_Plaid = 36;
        internal const int PatternType_Divot = 37;
        internal const int PatternType_DottedGrid = 38;
        internal const int PatternType_DottedDiamond = 39;
        internal const int PatternType_Shingle = 40;
        internal const int PatternType_Trellis = 41;
        internal const int PatternType_Sphere = 42;
        internal const int PatternType_SmallGrid = 43;
        internal const int PatternType_LargeGrid = 44;
        internal const int PatternType_SmallCheckerBoard = 45;
        internal const int PatternType_LargeCheckerBoard = 46;
        internal const int PatternType_OutlinedDiamond = 47;
        internal const int PatternType_SolidDiamond = 48;

        /// <summary>
        /// Image formats take 1 to 9 and audio formats 10 to 17. From 20 to 28 come MP4, Widget,
        /// Frame and the video formats. No asset code is declared for 18 or 19, and AIFF and AIF
        /// are separate codes, 15 and 16.
        /// </summary>
        internal const int AssetType_Unknown = 0;
        internal const int AssetType_Bmp = 1;
        internal const int AssetType_Emf = 2;
        internal const int AssetType_Exif = 3;
        internal const int AssetType_Gif = 4;
        internal const int AssetType_Icon = 5;
        internal const int AssetType_Jpeg = 6;
        internal const int AssetType_Png = 7;
        internal const int AssetType_Tiff = 8;
        internal const int AssetType_Wmf = 9;
        internal const int AssetType_Wma = 10;
        internal const int AssetType_Mp3 = 11;
        internal const int AssetType_Wav = 12;
        internal const int AssetType_M4a = 13;
        internal const int AssetType_AAC = 14;
        internal const int AssetType_AIFF = 15;
        internal const int AssetType_AIF = 16;
        internal const int AssetType_OGG = 17;
        internal const int AssetType_Mp4 = 20;
        internal const int AssetType_Widget = 21;
        internal const int AssetType_Frame = 22;
        internal const int AssetType_AVI = 23;
        internal const int AssetType_WMV = 24;
        internal const int AssetType_MOV = 25;
        internal const int AssetType_MPG = 26;
        internal const int AssetType_DV = 27;
        internal const int AssetType_ThreeG = 28;

        /// <summary>
        /// Each alignment is one bit, and each row gets its own group of four bits: the top row
        /// uses 1, 2 and 4, the middle row 16, 32 and 64, and the bottom row 256, 512 and 1024. So
        /// value &amp; 7 is nonzero for any top alignment, value &amp; 112 for any middle one and
        /// value &amp; 1792 for any bottom one.
        /// </summary>
        internal const int ContentAlignment_TopLeft = 1;
        internal const int ContentAlignment_TopCenter = 2;
        internal const int ContentAlignment_TopRight = 4;
        internal const int ContentAlignment_MiddleLeft = 16;
        internal const int ContentAlignment_MiddleCenter = 32;
        internal const int ContentAlignment_MiddleRight = 64;
        internal const int ContentAlignment_BottomLeft = 256;
        internal const int ContentAlignment_BottomCenter = 512;
        internal const int ContentAlignment_BottomRight = 1024;

        /// <summary>
        /// None is 0, so a zeroed field means no placeholder. The thirteen kinds follow from Title
        /// 1 to Movie 13.
        /// </summary>
        internal const int PlaceholderType_None = 0;
        internal const int PlaceholderType_Title = 1;
        internal const int PlaceholderType_Subtitle = 2;
        internal const int PlaceholderType_Body = 3;
        internal const int PlaceholderType_Content = 4;
        internal const int PlaceholderType_Text = 5;
        internal const int PlaceholderType_Picture = 6;
        internal const int PlaceholderType_IllustratedCharacter = 7;
        internal const int PlaceholderType_PhotographicCharacter = 8;
        internal const int PlaceholderType_Decision = 9;
        internal const int PlaceholderType_Flash = 10;
        internal const int PlaceholderType_WebObject = 11;
        internal const int PlaceholderType_Custom = 12;
        internal const int PlaceholderType_Movie = 13;

        /// <summary>
        /// Each label code is directly followed by its value code: YourScoreLabel 0 and
        /// YourScoreValue 1, PassingScoreLabel 2 and PassingScoreValue 3. So value = label + 1 for
        /// both pairs. The text kinds take 4 to 8.
        /// </summary>
        internal const int ResultsTextBoxType_YourScoreLabel = 0;
        internal const int ResultsTextBoxType_YourScoreValue = 1;
        internal const int ResultsTextBoxType_PassingScoreLabel = 2;
        internal const int ResultsTextBoxType_PassingScoreValue = 3;
        internal const int ResultsTextBoxType_QuizTitle = 4;
        internal const int ResultsTextBoxType_ResultText = 5;
        internal const int ResultsTextBoxType_ReviewText = 6;
        internal const int ResultsTextBoxType_EmailText = 7;
        internal const int ResultsTextBoxType_PrintText = 8;

        /// <summary>
        /// Only two timer modes exist, and StartOnFirstInteraction is 0, the value a zeroed field
        /// holds.
        /// </summary>
        internal const int Quiz_TimerMode_StartOnFirstInteraction = 0;
        internal const int Quiz_TimerMode_StartOnCourseStart = 1;

        /// <summary>
        /// Default is 0 and None is 1, so "no auto-fit" must be set on purpose and is not what a
        /// zeroed field holds.
        /// </summary>
        internal const int AutoFit_Default = 0;
        internal const int AutoFit_None = 1;
        internal const int AutoFit_Shrink = 2;
        internal const int AutoFit_Resize = 3;

        /// <summary>
        /// Uses the same -1 NotSet rule as CaptitalizationType_. Top is 0, so a zero-initialised
        /// value means Top, not unset.
        /// </summary>
        internal const int VerticalAlign_NotSet = -1;
        internal const int VerticalAlign_Top = 0;
        internal const int VerticalAlign_Middle = 1;
        internal const int VerticalAlign_Bottom = 2;

        /// <summary>
        /// Left is 0 and NotSet is -1. Justify, 3, is the only entry with no vertical counterpart
        /// in VerticalAlign_.
        /// </summary>
        internal const int HorizontalAlign_NotSet = -1;
        internal const int HorizontalAlign_Left = 0;
        internal const int HorizontalAlign_Center = 1;
        internal const int HorizontalAlign_Right = 2;
        internal const int HorizontalAlign_Justify = 3;

        /// <summary>
        /// Horizontal is 0. The two rotated directions, 90 and 270, take 1 and 2, and -1 again
        /// means NotSet.
        /// </summary>
        internal const int TextDirection_NotSet = -1;
        internal const int TextDirection_Horizontal = 0;
        internal const int TextDirection_Rotated90 = 1;
        internal const int TextDirection_Rotated270 = 2;

        /// <summary>
        /// None is the last code, 3, unlike most groups here, where None is 0 or 1. A zeroed value
        /// means Remaining.
        /// </summary>
        internal const int PlayerTimerFormat_Remaining = 0;
        internal const int PlayerTimerFormat_TotalElapsed = 1;
        internal const int PlayerTimerFormat_Elapsed = 2;
        internal const int PlayerTimerFormat_None = 3;

        /// <summary>
        /// RadioButtonStyle_ and CheckBoxStyle_ number Default and Style1 to Style4 the same way, 0
        /// to 4, so StyleN is N in both.
        /// </summary>
        internal const int RadioButtonStyle_Default = 0;
        internal const int RadioButtonStyle_Style1 = 1;
        internal const int RadioButtonStyle_Style2 = 2;
        internal const int RadioButtonStyle_Style3 = 3;
        internal const int RadioButtonStyle_Style4 = 4;

        internal const int CheckBoxStyle_Default = 0;
        internal const int CheckBoxStyle_Style1 = 1;
        internal const int CheckBoxStyle_Style2 = 2;
        internal const int CheckBoxStyle_Style3 = 3;
        internal const int CheckBoxStyle_Style4 = 4;

        /// <summary>
        /// Style1 to Style3 take 1 to 3, and PillStyle1 to PillStyle3 take 4 to 6, so PillStyleN is
        /// N + 3. For example, PillStyle2 is 5.
        /// </summary>
        internal const int ButtonStyle_Default = 0;
        internal const int ButtonStyle_Style1 = 1;
        internal const int ButtonStyle_Style2 = 2;
        internal const int ButtonStyle_Style3 = 3;
        internal const int ButtonStyle_PillStyle1 = 4;
        internal const int ButtonStyle_PillStyle2 = 5;
        internal const int ButtonStyle_PillStyle3 = 6;

        /// <summary>
        /// Automatically is 0, so a zeroed field means automatic seeking rather than an explicit
        /// Yes or No.
        /// </summary>
        internal const int SubSlideSeekMode_Automatically = 0;
        internal const int SubSlideSeekMode_Yes = 1;
        internal const int SubSlideSeekMode_No = 2;

        /// <summary>
        /// System is 0. User, Internal and InternalEditable follow at 1 to 3.
        /// </summary>
        internal const int TriggerType_System = 0;
        internal const int TriggerType_User = 1;
        internal const int TriggerType_Internal = 2;
        internal const int TriggerType_InternalEditable = 3;

        /// <summary>
        /// None is 0. NextButton, Success and Failure take 1 to 3.
        /// </summary>
        internal const int TriggerGroup_None = 0;
        internal const int TriggerGroup_NextButton = 1;
        internal const int TriggerGroup_Success = 2;
        internal const int TriggerGroup_Failure = 3;

        /// <summary>
        /// Me is 0 and Specific is 1. The jump and repeat kinds take 2 to 4, and the two media
        /// kinds take 5 and 6.
        /// </summary>
        internal const int TriggerDataActionSubType_Me = 0;
        internal const int TriggerDataActionSubType_Specific = 1;
        internal const int TriggerDataActionSubType_JumpToNext = 2;
        internal const int TriggerDataActionSubType_JumpToPrevious = 3;
        internal const int TriggerDataActionSubType_Repeat = 4;
        internal const int TriggerDataActionSubType_MediaSound = 5;
        internal const int TriggerDataActionSubType_MediaVideo = 6;

        /// <summary>
        /// None is 0. The four arithmetic operators take 1 to 4, Assignment is 5, and the
        /// comparisons take 6 to 14, with each ignore-case form directly after its case-sensitive
        /// form: Equality 10 and EqualityIgnoreCase 11, Inequality 12 and InequalityIgnoreCase 13.
        /// NOTAssignment closes the group at 15.
        /// </summary>
        internal const int TriggerConditionItemOperator_None = 0;
        internal const int TriggerConditionItemOperator_Addition = 1;
        internal const int TriggerConditionItemOperator_Subtraction = 2;
        internal const int TriggerConditionItemOperator_Multiplication = 3;
        internal const int TriggerConditionItemOperator_Division = 4;
        internal const int TriggerConditionItemOperator_Assignment = 5;
        internal const int TriggerConditionItemOperator_LessThan = 6;
        internal const int TriggerConditionItemOperator_GreaterThan = 7;
        internal const int TriggerConditionItemOperator_LessThanOrEqualTo = 8;
        internal const int TriggerConditionItemOperator_GreaterThanOrEqualTo = 9;
        internal const int TriggerConditionItemOperator_Equality = 10;
        internal const int TriggerConditionItemOperator_EqualityIgnoreCase = 11;
        internal const int TriggerConditionItemOperator_Inequality = 12;
        internal const int TriggerConditionItemOperator_InequalityIgnoreCase = 13;
        internal const int TriggerConditionItemOperator_Between = 14;
        internal const int TriggerConditionItemOperator_NOTAssignment = 15;

        /// <summary>
        /// ShapeState is 0, and the two variable kinds and WindowType take 1 to 3.
        /// </summary>
        internal const int TriggerConditionDataType_ShapeState = 0;
        internal const int TriggerConditionDataType_VariableValue = 1;
        internal const int TriggerConditionDataType_VariableVariable = 2;
        internal const int TriggerConditionDataType_WindowType = 3;

        /// <summary>
        /// And is 0 and Or is 1, so a zeroed value joins conditions with And.
        /// </summary>
        internal const int TriggerAndOr_And = 0;
        internal const int TriggerAndOr_Or = 1;
    }
}
