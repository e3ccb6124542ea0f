/*
 * Maps a serialized shape element to a new shape instance by its exact, case-sensitive local name,
 * handing the element and context to the chosen type's constructor. It is the first step of
 * exClassFactory.CreateShape, which falls back to the base shape factory whenever this returns
 * null. A static constructor also registers a type mapping in ShapeFactory.ShapeMap, tying the
 * text-to-speech sound interface to the same CompositeSound class that several sound element names
 * produce.
 */
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quizmaker.Project;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Controls.Dials;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shapes.Simple.Buttons;
using ElbeLia.SubFrame;

namespace ElbeLia
{
    /// <summary>
    /// Holds no state of its own; each Create call builds a new object, so two calls with the same
    /// element yield two separate shapes.
    /// </summary>
    public static class exShapeFactory
    {
        /// <summary>
        /// The runtime runs this once, before the first access to any static member of this class,
        /// so the ShapeMap entry exists only after something has called Create or otherwise touched
        /// exShapeFactory; code that reads ShapeFactory.ShapeMap before then will not find it.
        /// </summary>
        static exShapeFactory()
        {
            // Indexer assignment sets the entry for ITextToSpeechSoundShape to CompositeSound,
            // matching the "tts" case in Create below.
            ShapeFactory.ShapeMap[typeof(ITextToSpeechSoundShape)] = typeof(CompositeSound);
        }

        /// <summary>
        /// Returns null instead of throwing for any name not listed, for example "Slider" with a
        /// capital letter, which is how the caller knows to try its base factory. Names that differ
        /// only slightly map to different types, such as "shortAnswer" and "shortAnswerIntr" or
        /// "textEntry" and "textEntryIntr".
        /// </summary>
        public static IShape Create(XElement xelement, IXContext context)
        {
            // Four names, "compSound", "aisound", "sound" and "tts", all construct CompositeSound.
            // A new element name needs its own arm above the discard, which matches everything
            // left. The names "intrHdrNavBtn", "slider", "tab" and "tabsIntr" also appear in
            // exClassFactory.CreateShapeRenderer, where they build renderers instead, so renaming
            // one touches both switches.
            return xelement.Name.LocalName switch
            {
                "actSubFrm" => new ActionSubFrame(xelement, context),
                "compSound" => new CompositeSound(xelement, context),
                "aisound" => new CompositeSound(xelement, context),
                "sound" => new CompositeSound(xelement, context),
                "tts" => new CompositeSound(xelement, context),
                "backPic" => new BackgroundPicture(xelement, context),
                "capHotIntr" => new CaptureHotspotInteraction(xelement, context),
                "clkAreaFree" => new ClickableAreaFreeformShape(xelement, context),
                "clkAreaOval" => new ClickableAreaOvalShape(xelement, context),
                "clkAreaRect" => new ClickableAreaRectangleShape(xelement, context),
                "dial" => new DialShape(xelement, context),
                "dragDropIntr" => new DragDropInteraction(xelement, context),
                "engageWeb" => new EngageWebObjectShape(xelement, context),
                "essay" => new EssayInteraction(xelement, context),
                "feedBackBtn" => new FeedBackButtonShape(xelement, context),
                "feedbackTextBox" => new FeedbackTextBox(xelement, context),
                "flashVid" => new FlashbackVideo(xelement, context),
                "flashVidSnd" => new FlashbackVideoLinkedAudio(xelement, context),
                "freeHotSpotIntr" => new FreeFormHotspotInteraction(xelement, context),
                "freePickManyIntr" => new FreeFormPickManyInteraction(xelement, context),
                "freePickOneIntr" => new FreeFormPickOneInteraction(xelement, context),
                "freeTextEntryIntr" => new FreeFormTextEntryInteraction(xelement, context),
                "hotSpotIntr" => new HotspotInteraction(xelement, context),
                "howManyIntr" => new HowManyInteraction(xelement, context),
                "intrHdrNavBtn" => new InteractionHeaderNavButton(xelement, context),
                "intrHeader" => new InteractionHeaderShape(xelement, context),
                "intrLabelDropDown" => new InteractionLabeledDropDown(xelement, context),
                "intrPic" => new InteractionPicture(xelement, context),
                "intrTextEntryBox" => new InteractionTextEntryBox(xelement, context),
                "intrTitleTextBox" => new InteractionTitleTextBox(xelement, context),
                "labelGraphIntr" => new LabeledGraphicInteraction(xelement, context),
                "likertIntr" => new LikertInteraction(xelement, context),
                "likertRadioBtn" => new LikertRadioButton(xelement, context),
                "likertStatement" => new LikertStatement(xelement, context),
                "matchDragDropIntr" => new MatchingDragDropInteraction(xelement, context),
                "matchDropDownIntr" => new MatchingDropDownInteraction(xelement, context),
                "mouse" => new MouseCursorShape(xelement, context),
                "multiChoiceIntr" => new MultipleChoiceInteraction(xelement, context),
                "multiRespIntr" => new MultipleResponseInteraction(xelement, context),
                "numericIntr" => new NumericInteraction(xelement, context),
                "pickManyIntr" => new PickManyInteraction(xelement, context),
                "pickOneIntr" => new PickOneInteraction(xelement, context),
                "qm-results-interaction" => new QuizmakerResultsInteraction(xelement, context),
                "rankingDrapDropIntr" => new RankingDragDropInteraction(xelement, context),
                "rankingDropDownIntr" => new RankingDropDownInteraction(xelement, context),
                "recMouse" => new RecordingMouseCursorShape(xelement, context),
                "rsltBtn" => new ResultButtonShape(xelement, context),
                "rsltsIntr" => new ResultsInteraction(xelement, context),
                "resltVarTextBox" => new ResultVarTextBox(xelement, context),
                "seqDragDropIntr" => new SequenceDragDropInteraction(xelement, context),
                "seqDragDropItem" => new SequenceDragDropItem(xelement, context),
                "seqDragSL" => new SequenceDragDropSL(xelement, context),
                "seqDropDownIntr" => new SequenceDropDownInteraction(xelement, context),
                "shortAnswer" => new ShortAnswer(xelement, context),
                "shortAnswerIntr" => new ShortAnswerInteraction(xelement, context),
                "shortcutIntr" => new ShortcutKeysInteraction(xelement, context),
                "slider" => new SliderShape(xelement, context),
                "strTblBtn" => new StringTableButtonShape(xelement, context),
                "table" => new TableShape(xelement, context),
                "tab" => new TabShape(xelement, context),
                "tabsIntr" => new TabsInteraction(xelement, context),
                "textEntry" => new TextEntry(xelement, context),
                "textEntryIntr" => new TextEntryInteraction(xelement, context),
                "trueFalseIntr" => new TrueFalseInteraction(xelement, context),
                "whichWordIntr" => new WhichWordInteraction(xelement, context),
                "wordBnkDropSpotSL" => new WordBankDropSpotSL(xelement, context),
                "wordBankIntr" => new WordBankInteraction(xelement, context),
                "zoomPan" => new ZoomPanShape(xelement, context),
                _ => null
            };
        }
    }
}
