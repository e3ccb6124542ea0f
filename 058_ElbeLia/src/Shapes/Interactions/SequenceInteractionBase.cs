/*
 * Defines the shared behaviour of sequence-type quiz interactions: their fixed branch, feedback
 * and score options, and how their choices are published to the player. PublishAddChoicesCore
 * walks the choice shapes in their current order. For each one it adds a choice and a statement,
 * labels the statements 1, 2, 3 for the LMS, and adds a statement-to-choice pair to one shared
 * correct answer, so the authored order becomes the expected sequence. Points, feedback or
 * resume-and-branch actions are attached once, on the first pass, and
 * PublishSequenceControlAndBindings is then called so subclasses can add their own player objects.
 * CreateDropDownReviewShape is a static helper that builds the text shape placed next to a choice
 * during review.
 */
using Zaldaren.Design.Publish;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;

namespace ElbeLia.Shapes.Interactions
{
    /// <summary>
    /// Base for interactions whose answer is an ordering of the choices. Shuffling is reported as
    /// unsupported, yet Shuffle reads true in every case.
    /// </summary>
    [Serializable]
    public abstract class SequenceInteractionBase : InteractionBase, ISequenceInteractionBaseShape
    {
        #region Constructor

        protected SequenceInteractionBase()
        {
        }

        protected SequenceInteractionBase(SequenceInteractionBase other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected SequenceInteractionBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected SequenceInteractionBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Choices

        public override void UpdateChildZOrder()
        {
            this.UpdateChoiceZOrder();
        }

        #endregion

        #region Supported branches

        protected override eAccType DefaultChoiceAccType => eAccType.radiogroup;

        public override InteractionBranchType SupportedBranchTypes => (InteractionBranchType.ByInteraction | InteractionBranchType.ByChoice);

        public override InteractionFeedbackType SupportedFeedbackTypes => (InteractionFeedbackType.None | InteractionFeedbackType.ByInteraction);

        public override InteractionScoreType SupportedScoreTypes => (InteractionScoreType.ByInteraction | InteractionScoreType.ByChoice);

        public override bool SupportsShuffle => false;

        /// <summary>
        /// The setter discards the value, so Shuffle stays true whatever is loaded or assigned.
        /// </summary>
        public override bool Shuffle
        {
            get => true;
            set { }
        }

        #endregion

        #region Publishing

        public override Zaldaren.Bridgewater.Player.Quizzing.eInteractionType PublishInteractionType => eInteractionType.sequence;

        public override bool IsTracked => true;

        /// <summary>
        /// Empty in this class. PublishAddChoicesCore still calls it for every choice, passing the
        /// drop-area id, the statement id and the interaction, so a subclass override receives
        /// those values.
        /// </summary>
        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId,
            bwInteraction interaction)
        {
        }

        /// <summary>
        /// The statement id comes from the choice shape, and the choice's plain text becomes the
        /// statement text. A choice that is not an ITextBoxBase leaves textChoice null, so reading
        /// PlainText throws. dropareaid is not assigned here.
        /// </summary>
        public override void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj,
            bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
        {
            var textChoice = choice as ITextBoxBase;
            statementid = this.StatementIdFromShape(choice);
            interactionobj.AddStatement(statementid, textChoice.PlainText);
        }

        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            // embed the digits in case they don't go in main SWF; this causes a few extra KB in output
            service.AddTextToEmbed(Fonts.DefaultFont, FontStyle.Bold, "0123456789.", PlayerTextType.OneLine);

            var shapes = this.ChoiceShapes;
            bwAnswer correctAnswer = null;

            // statementid is reassigned by PublishAddStatement on every pass. The other ids keep
            // "-1" unless PublishAddChoice or an override assigns them.
            string idResponse = "-1";
            string statementid = "-1";
            string choiceid = "-1";
            string dropareaid = "-1";


            //add each choice
            for (int i = 0; i < shapes.Count; i++)
            {
                this.PublishAddChoice(service, slide, interactionobj, stageObj, shapes[i], ref choiceid, ref dropareaid);
                this.PublishAddStatement(service, slide, interactionobj, stageObj, shapes[i], ref statementid, ref idResponse);
                // Statements[i] relies on each PublishAddStatement call having appended exactly
                // one statement. The i-th statement then gets LMS text equal to its 1-based
                // position, e.g. the third choice reads "3".
                interactionobj.Statements[i].LMSText = (i + 1).ToString();

                // get the scoring data
                ((IScoringDataProvider)shapes[i]).GetScoringDataInstance();

                // add the first answer as correct (based on sequence)
                if (null == correctAnswer)
                {
                    // Only one answer is created, on the first pass, keyed by the first choice's
                    // UniqueKey. Its points are 0 when scoring by interaction and MaxPoints
                    // otherwise.
                    correctAnswer = this.PublishAddAnswer(interactionobj, this.ScoreType == InteractionScoreType.ByInteraction ? 0 : this.MaxPoints, eStatusType.neutral, shapes[i].UniqueKey);
                    correctAnswer.Evaluate = new bwEvaluate();
                    correctAnswer.AddAction(new bwActDebugTrace("You have answered correctly"));
                }

                // Every pass adds a pair to that same answer, so its evaluation holds one
                // statement-to-choice pair per choice, in authored order.
                correctAnswer.Evaluate.AddStatement(new bwEvalStatementPair($"statements.{statementid}", $"choices.{choiceid}"));

                //Add response definition
                this.PublishAddResponseDefinition(dropareaid, statementid, interactionobj);

                // Work that needs the answer to exist is done only once, right after it is created
                // on the first pass.
                if (0 == i)
                {
                    // Variables are adjusted with MaxPoints whatever the score type, unlike the
                    // answer's own points, which are 0 when scoring by interaction.
                    this.AdjustVars(correctAnswer, slide, this.MaxPoints, eStatusType.neutral);

                    if (null == this.CorrectFeedbackSubslideForPublish)
                    {
                        // The action list is created here if it is still null, so the
                        // resume-and-branch actions have a list to be added to.
                        if (null == correctAnswer.Actions)
                        {
                            correctAnswer.Actions = new bwActionList();
                        }
                        
                        this.ResumeAndBranchOnEvalAnswer(correctAnswer.Actions, slide, correctAnswer, true);
                    }
                    else
                    {
                        this.AddFeedBack(correctAnswer, this.CorrectFeedbackSubslideForPublish, slide, true);
                    }
                }
            }

            // Runs after the loop, so an override sees every statement and choice already added.
            // The stage object's tab index and tab-enabled flag are passed through.
            PublishSequenceControlAndBindings(service, slide, interactionobj, stageObj.TabIndex, stageObj.TabEnabled);
        }

        /// <summary>
        /// Does nothing here; subclasses override it to add their own player objects and bindings.
        /// </summary>
        protected virtual void PublishSequenceControlAndBindings(IPlayerService service, bwSlide slide, bwInteraction interactionobj, int tabIndex, bool tabEnabled)
        {
        }

        #endregion

        #region Publishing helpers

        /// <summary>
        /// Builds a vector text shape for a choice's review state and adds it to parent. The text
        /// is measured at reviewWidth, the shape is placed reviewWidth + 10 to the right of the
        /// choice's left edge, and it is centred vertically on the choice.
        /// </summary>
        public static void CreateDropDownReviewShape(IPlayerService playerService, bwSlide slide, ITextBoxBase shape, int index,
            bwObjScrollArea parent, string text, string id, int reviewWidth)
        {
            var font = shape.DefaultFont;

            // measure the height
            int naturalHeight;
            // The editor only measures the text in the shape's font, and it is disposed once
            // naturalHeight is read.
            using (TextEditor editor = new TextEditor(shape as ITextBaseFormat))
            {
                ((ITextReader)editor.Control).Document.Selection.Font.SetGdiFont((GdiFont)font);
                ((ITextReader)editor.Control).Document.State = text;
                naturalHeight = editor.Control.GetNaturalHeight(reviewWidth);
            }

            // The height is capped at the choice's own height, so long text never makes the review
            // shape taller than the choice.
            int validHeight = (int)Math.Min(shape.Height, naturalHeight);
            var shapeLocation = shape.LocationInScrollableParent;
            float top = shapeLocation.Top;
            float left = shapeLocation.Left + reviewWidth + 10;

            // Center top and bottom, but align left
            float availableY = top + (shape.Height - validHeight) / 2;

            bwVectorShape feedback = new bwVectorShape(
                id,
                (int)left,
                (int)availableY,
                reviewWidth,
                validHeight,
                index + 10000,
                false);

            feedback.Data = new bwObjectData();
            feedback.FriendlyName = "ReviewShape";

            // add normal text data
            bwTextData textData = feedback.AddTextData(id,
                string.Empty,
                (textId, linkId, translationUnitId) => new bwTextData(textId, linkId, translationUnitId));

            textData.VectorText = new bwVectorData();

            bwVectorData vecData = new bwVectorData()
            {
                AltText = playerService.PublishSettings.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder ? shape.GetPlainTextForLanguage(playerService.PublishSettings.Language) : shape.PlainText,
            };

            vecData.AddText(textData.Id, 0, 0, 0, false, false);

            feedback.Data.VectorData = vecData;

            // For non-localized output, the alt text also gets a language reference built from the
            // shape's per-language text.
            if (playerService.PublishSettings.LanguageOutputType == LanguageOutputType.NonLocalized)
            {
                // use the shape text for the actual feedback
                vecData.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(playerService, slide, shape.GetPlainTextForLanguage);
            }

            var bounds = new Rectangle(0, 0, feedback.Width, feedback.Height);
            // The text is laid out in bounds the size of the review shape. ShrinkText scales it to
            // fit, and SelectAll comes first so the scale and font cover all of it.
            using (TextPane textPane = TextPane.CreateTextProvider(shape as ITextBaseFormat, bounds, text))
            {
                textPane.Document.Scale = shape.DocumentScaleFactor;
                textPane.SelectAll();
                textPane.Autofit = TextAutofit.ShrinkText;
                textPane.Document.Selection.Font.SetGdiFont(font);
                playerService.AddText(textPane, id, id, textData);
            }

            parent.AddObject(feedback);
        }

        #endregion

        #region Review retry

        protected override bool ChoicesHaveBuiltInReviewState => true;

        #endregion
    }
}
