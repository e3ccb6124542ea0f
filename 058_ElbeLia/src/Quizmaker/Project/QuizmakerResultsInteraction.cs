/*
 * Builds and maintains a quiz result slide. It links the slide to a quiz in the story's
 * QuizManager through quizguid and lays out default shapes on the main slide (survey) or on
 * separate success and failure layers (graded). It also tracks optional score displays and review,
 * print and retry buttons through one Guid field per option and slot. When an option shape is
 * removed it is parked in an unused-shape collection under an option-and-slot key, so turning the
 * option back on restores that shape. Adding or removing a button moves the other auto-placed
 * buttons into a review, print, retry order along the bottom. At publish time it attaches quiz
 * evaluation, timer, finish and retry-limit actions to player events, and XML, SerializationInfo
 * and copy constructors carry the fields plus a quiz snapshot that UpdateGuids registers as a new
 * quiz.
 */
using Enums = Zaldaren.Enums;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Resx = ElbeLia.Properties.CaptureResources.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Enums;
using Zaldaren.Player;
using ElbeLia.Quizmaker.Project;
using Zaldaren.Bridgewater.Player.Actions.Preview;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Timers;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Quizzing;
using TriggerBaseCreator = Zaldaren.Design.Triggers.TriggerBaseCreator;
using Action = Zaldaren.Design.Triggers.Action;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;

namespace ElbeLia.Quizmaker.Project
{
    /// <summary>
    /// Represents a quizmaker quiz object.
    /// </summary>
    [Serializable]
    public sealed class QuizmakerResultsInteraction : FreeFormInteractionBase, IQuizmakerResultsInteraction, IReviewRetryModeVars
    {
        /// <summary>
        /// Local name of the XML element.
        /// </summary>
        public const string LocalName = "qm-results-interaction";

        /// <summary>
        /// Gets the local name of the XML element.
        /// </summary>
        protected override XName XName => LocalName; 
        #region Fields
        /// <summary>
        /// Horizontal gap between the slide's centre and the score captions and value boxes. It is
        /// also the right margin kept when a value box is widened toward the slide edge. On a
        /// 720-wide slide a value box starts at 360 + 40 = 400 and is widened to 720 - 400 - 40 =
        /// 280.
        /// </summary>
        private float innermargin = 40;
        /// <summary>
        /// Vertical spacing used across the layout: headings sit this far below the top, buttons
        /// this far above the bottom, and score rows are spaced by it above the centre line.
        /// </summary>
        private float textspacing = 20;
        /// <summary>
        /// Graded or Survey layout chosen in CreateResultSlideShapes. It decides whether options
        /// live on the main slide or on the two layers, whether UpdateTriggers does anything, and
        /// which retry buttons GetResultButtons and UpdateResetTrigger collect.
        /// </summary>
        private ResultSlideType type;
        /// <summary>
        /// Key of the linked quiz in the story's QuizManager. Every quiz lookup in this class
        /// matches on it, and CreateQuiz and UpdateGuids are the places that assign it.
        /// </summary>
        private Guid quizguid;
        /// <summary>
        /// Guids of the success and failure layers made for a graded layout. They stay Guid.Empty
        /// until CreateResultSlideShapes creates the layers, and SubSlideSuccess and
        /// SubSlideFailure look the layers up by them.
        /// </summary>
        private Guid successguid      = Guid.Empty;
        private Guid failureguid      = Guid.Empty;
        /// <summary>
        /// Guids of the slide-level OnStart triggers that show the success or failure layer.
        /// UpdateTriggers creates a trigger only while the lookup by this Guid returns null;
        /// otherwise it reuses the trigger and rebuilds its condition.
        /// </summary>
        private Guid successtriggerguid      = Guid.Empty;
        private Guid failuretriggerguid      = Guid.Empty;
        /// <summary>
        /// Retry limit. Any value other than Unlimited makes publishing declare an attempts counter
        /// and gate the appearance of retry buttons on it.
        /// </summary>
        private InteractionAttempts quizAttempts = InteractionAttempts.Unlimited;
        /// <summary>
        /// Option shapes the user removed, kept so they can be restored. The field can be null
        /// after loading or in a new instance, so most code reads it through the UnusedOptionShapes
        /// property, which creates it on demand.
        /// </summary>
        private UnusedShapesCollection unusedOptionShapes;
        /// <summary>
        /// Both finish URLs default to a bare scheme. They are only published when the matching
        /// finish action is OpenUrl, or in the non-graded path whenever the success action is not
        /// CloseWindow.
        /// </summary>
        private string resultFinishUrlSuccess = "http://";
        private string resultFinishUrlFailure = "http://";
        #endregion

        /// <summary>
        /// Guid of the user score value box for each of the three slots: survey (the main slide,
        /// ResultSlideBaseType.Root), success layer and failure layer. The same three-slot pattern
        /// repeats for every option below.
        /// </summary>
        private Guid surveyUserScoreShapeGuid;
        private Guid successUserScoreShapeGuid;
        private Guid failureUserScoreShapeGuid;
        /// <summary>
        /// Each prefix is combined with a slot name through OptionPropertiesFormat into the
        /// AdditionalProperties key that marks a parked shape, for example UserScoreShape_Success.
        /// </summary>
        private const string UserScoreShapePrefix = "UserScoreShape";

        /// <summary>
        /// Guids of the caption text box shown to the left of each slot's user score value box.
        /// </summary>
        private Guid surveyUserScoreLabelGuid;
        private Guid successUserScoreLabelGuid;
        private Guid failureUserScoreLabelGuid;
        private const string UserScoreLabelPrefix = "UserScoreLabel";

        /// <summary>
        /// Guids of the passing score value box, per slot.
        /// </summary>
        private Guid surveyPassingScoreShapeGuid;
        private Guid successPassingScoreShapeGuid;
        private Guid failurePassingScoreShapeGuid;
        private const string PassingScoreShapePrefix = "PassingScoreShape";

        /// <summary>
        /// Guids of the caption text box shown to the left of each slot's passing score value box.
        /// </summary>
        private Guid surveyPassingScoreLabelGuid;
        private Guid successPassingScoreLabelGuid;
        private Guid failurePassingScoreLabelGuid;
        private const string PassingScoreLabelPrefix = "PassingScoreLabel";

        /// <summary>
        /// Space between neighbouring bottom buttons, and between an icon and its message text. In
        /// a two-button row each button ends or starts this far from the centre, so the pair ends
        /// up twice this far apart.
        /// </summary>
        private const int buttongap = 10;
        /// <summary>
        /// Format of the parking key: the prefix, an underscore, then the slot enum name, for
        /// example PrintResults_Failure.
        /// </summary>
        private const string OptionPropertiesFormat = "{0}_{1}";

        /// <summary>
        /// Review button per slot. The survey slot uses the ReviewSurvey button type and the layers
        /// use ReviewQuiz, which is also the prefix IsOptionShape reports for each.
        /// </summary>
        private Guid surveyReviewGuid;
        private Guid successReviewGuid;
        private Guid failureReviewGuid;

        /// <summary>
        /// Print results button per slot. Its print trigger also holds the prompt-for-name flag.
        /// </summary>
        private Guid surveyPrintGuid;
        private Guid successPrintGuid;
        private Guid failurePrintGuid;

        /// <summary>
        /// Retry button per slot. Publishing counts clicks on these buttons and hides them once the
        /// attempts limit is passed.
        /// </summary>
        private Guid surveyRetryGuid;
        private Guid successRetryGuid;
        private Guid failureRetryGuid;

        /// <summary>
        /// Player finish behaviour for a passed and a failed result. They are read only when
        /// publishing, in GetInteractionObject.
        /// </summary>
        private ResultFinishAction finishActionSuccess;
        private ResultFinishAction finishActionFailure;

        /// <summary>
        /// Quiz taken out of the QuizManager when the slide was removed, held so that adding the
        /// slide back can register it again. OnSlideAdded clears it on every add.
        /// </summary>
        private QuizmakerQuiz quizwhenremoved;

        /// <summary>
        /// Variable names captured with a cloned quiz. UpdateGuids uses them as the old names when
        /// score shapes are renamed to the variables of the re-registered quiz.
        /// </summary>
        private string scorepointsvarname = string.Empty;
        private string scorepctvarname = string.Empty;
        private string passpointsvarname = string.Empty;
        private string passpctvarname = string.Empty;
        /// <summary>
        /// Snapshot of the linked quiz carried through copy, clone and XML. UpdateGuids registers
        /// it as a new quiz and then clears it.
        /// </summary>
        private QuizmakerQuiz serializedquiz;


        /// <summary>
        /// Instantiate with default values
        /// </summary>
        public QuizmakerResultsInteraction()
        {


        }

        /// <summary>
        /// Instantiates a new <see cref="QuizmakerResultsInteraction" /> from an existing instance.
        /// </summary>
        /// <param name="other">The <see cref="QuizmakerResultsInteraction" /> to copy.</param>
        /// <param name="copyOptions">If copy options are supplied, only the specified properties will be cloned.</param>
        public QuizmakerResultsInteraction(QuizmakerResultsInteraction other, CopyOptions copyOptions)
                : base(other, copyOptions)
        {
            // Every Guid field is copied unchanged, so the copy still refers to the source's
            // shapes, layers and triggers by Guid until UpdateGuids remaps them.
            surveyUserScoreShapeGuid = other.surveyUserScoreShapeGuid;
            successUserScoreShapeGuid = other.successUserScoreShapeGuid;
            failureUserScoreShapeGuid = other.failureUserScoreShapeGuid;

            surveyPassingScoreShapeGuid = other.surveyPassingScoreShapeGuid;
            successPassingScoreShapeGuid = other.successPassingScoreShapeGuid;
            failurePassingScoreShapeGuid = other.failurePassingScoreShapeGuid;

            surveyUserScoreLabelGuid = other.surveyUserScoreLabelGuid;
            successUserScoreLabelGuid = other.successUserScoreLabelGuid;
            failureUserScoreLabelGuid = other.failureUserScoreLabelGuid;

            surveyPassingScoreLabelGuid = other.surveyPassingScoreLabelGuid;
            successPassingScoreLabelGuid = other.successPassingScoreLabelGuid;
            failurePassingScoreLabelGuid = other.failurePassingScoreLabelGuid;

            surveyReviewGuid = other.surveyReviewGuid;
            successReviewGuid = other.successReviewGuid;
            failureReviewGuid = other.failureReviewGuid;

            surveyPrintGuid = other.surveyPrintGuid;
            successPrintGuid = other.successPrintGuid;
            failurePrintGuid = other.failurePrintGuid;

            surveyRetryGuid = other.surveyRetryGuid;
            successRetryGuid = other.successRetryGuid;
            failureRetryGuid = other.failureRetryGuid;

            successtriggerguid = other.successtriggerguid;
            failuretriggerguid = other.failuretriggerguid;
            failureguid = other.failureguid;
            successguid = other.successguid;

            quizAttempts = other.quizAttempts;

            type = other.type;

            finishActionSuccess = other.finishActionSuccess;
            finishActionFailure = other.finishActionFailure;
            resultFinishUrlSuccess = other.resultFinishUrlSuccess;
            resultFinishUrlFailure = other.resultFinishUrlFailure;

            // Parked shapes are cloned with the same copy options. Reading UnusedOptionShapes on
            // the source creates an empty collection there if it had none, so the copy never
            // receives a null collection.
            unusedOptionShapes = ObjectCloner.CloneMember(other.UnusedOptionShapes, copyOptions);

            scorepointsvarname = other.scorepointsvarname;
            scorepctvarname = other.scorepctvarname;
            passpointsvarname = other.passpointsvarname;
            passpctvarname = other.passpctvarname;

            // The copy shares the quiz key for now. The quiz itself travels as serializedquiz so
            // that a separate quiz can be registered for the copy later.
            quizguid = other.quizguid;
            serializedquiz = ObjectCloner.CloneMember(other.serializedquiz, copyOptions);
            // When the source holds no snapshot, its live quiz is cloned instead. GetQuiz(false)
            // never creates a quiz, so a source with no registered quiz leaves the snapshot null.
            if (serializedquiz == null)
            {
                serializedquiz = ObjectCloner.CloneMember(other.GetQuiz(false), copyOptions);
            }
        }

        /// <summary>
        /// Called after the wizard completes to initialize the interaction
        /// </summary>
        /// <param name="slideBase">The slide that this interaction will be placed on</param>
        public override void Initialize(ISlideBase slideBase)
        {
            // Order matters here. CreateQuiz runs right after the base so that quizguid is set
            // before anything looks the quiz up, and the next-button trigger is removed last.
            base.Initialize(slideBase);
            CreateQuiz(slideBase);
            var slide = slideBase as ISlide;
            if (slide != null)
            {
                // Marks a full slide with the result-slide layout type. Other ISlideBase kinds
                // only get the quiz and the trigger removal.
                slide.LayoutSlideType = "Result Slides";
            }
            RemoveNextButtonTrigger();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="QuizmakerResultsInteraction"/> from an <see cref="XElement"/>.
        /// </summary>
        /// <param name="xelement">An <see cref="XElement"/> to use to set properties.</param>
        /// <param name="context">The current context for deserialization.</param>
        public QuizmakerResultsInteraction(XElement xelement, IXContext context)
            : base(xelement, context)
        { 

        }

        /// <summary>
        /// Serializes the current instance into an XElement.
        /// </summary>
        /// <param name="writer">Serialization stream.</param>
        /// <returns>
        /// Returns an <see cref="XElement"/> created from the current instance.
        /// </returns>
        public override XElement CreateXElement(IXWriter writer)
        {
            // Every field is written as an attribute even when it is empty or Guid.Empty, so
            // ReadXElement can read each one back without a presence check (surveyRetryGuid
            // excepted). Enum values go through EnumValue.ToXAttribute.
            XElement element = base.CreateXElement(writer);
            element.Add(
                new XAttribute("quizguid", quizguid),
                new XAttribute("surveyUserScoreShapeGuid", surveyUserScoreShapeGuid),
                new XAttribute("successUserScoreShapeGuid", successUserScoreShapeGuid),
                new XAttribute("failureUserScoreShapeGuid", failureUserScoreShapeGuid),
                new XAttribute("surveyPassingScoreShapeGuid", surveyPassingScoreShapeGuid),
                new XAttribute("successPassingScoreShapeGuid", successPassingScoreShapeGuid),
                new XAttribute("failurePassingScoreShapeGuid", failurePassingScoreShapeGuid),
                new XAttribute("surveyUserScoreLabelGuid", surveyUserScoreLabelGuid),
                new XAttribute("successUserScoreLabelGuid", successUserScoreLabelGuid),
                new XAttribute("failureUserScoreLabelGuid", failureUserScoreLabelGuid),
                new XAttribute("surveyPassingScoreLabelGuid", surveyPassingScoreLabelGuid),
                new XAttribute("successPassingScoreLabelGuid", successPassingScoreLabelGuid),
                new XAttribute("failurePassingScoreLabelGuid", failurePassingScoreLabelGuid),
                new XAttribute("surveyReviewGuid", surveyReviewGuid),
                new XAttribute("successReviewGuid", successReviewGuid),
                new XAttribute("failureReviewGuid", failureReviewGuid),
                new XAttribute("surveyPrintGuid", surveyPrintGuid),
                new XAttribute("successPrintGuid", successPrintGuid),
                new XAttribute("failurePrintGuid", failurePrintGuid),
                new XAttribute("surveyRetryGuid", surveyRetryGuid),
                new XAttribute("successRetryGuid", successRetryGuid),
                new XAttribute("failureRetryGuid", failureRetryGuid),
                new XAttribute("successtriggerguid", successtriggerguid),
                new XAttribute("failuretriggerguid", failuretriggerguid),
                new XAttribute("successguid", successguid),
                new XAttribute("failureguid", failureguid),
                new XAttribute("resultFinishUrlSuccess", resultFinishUrlSuccess),
                new XAttribute("resultFinishUrlFailure", resultFinishUrlFailure),
                new XAttribute("scorepointsvarname", scorepointsvarname),
                new XAttribute("scorepctvarname", scorepctvarname),
                new XAttribute("passpointsvarname", passpointsvarname),
                new XAttribute("passpctvarname", passpctvarname),
                EnumValue.ToXAttribute("quizAttempts", quizAttempts),
                EnumValue.ToXAttribute("resultType", type),
                EnumValue.ToXAttribute("finishActionSuccess", finishActionSuccess),
                EnumValue.ToXAttribute("finishActionFailure", finishActionFailure));

            // The writer must be an IModelWriter, or the cast throws. During AutoSave the live
            // quiz is written, falling back to the snapshot. In any other save only the snapshot
            // is written, so an interaction whose quiz is registered but which holds no snapshot
            // emits no serializedquiz element.
            var serializeQuiz = ((Zaldaren.Package.IModelWriter)writer).Context.State.HasFlag(Zaldaren.Package.ModelWriterContextState.AutoSave) ?
                GetQuiz(false) ?? serializedquiz :
                serializedquiz;
            if (serializeQuiz != null)
            {
                element.Add(serializeQuiz.CreateXElement(writer, "serializedquiz"));
            }
            if (unusedOptionShapes != null)
            {
                // The parked shapes are written only when the collection has been created.
                element.Add(unusedOptionShapes.CreateXElement(writer, "unusedOptionShapes"));
            }
            return element;
        }

        /// <summary>
        /// Initializes the current instance from an <see cref="XElement"/>
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            // Every Guid attribute except surveyRetryGuid is cast to a non-nullable Guid, which
            // throws when the attribute is absent. surveyRetryGuid falls back to Guid.Empty, so
            // documents without that attribute still load.
            base.ReadXElement(xelement, context);
            quizguid = (Guid) xelement.Attribute("quizguid");
            surveyUserScoreShapeGuid = (Guid) xelement.Attribute("surveyUserScoreShapeGuid");
            successUserScoreShapeGuid = (Guid) xelement.Attribute("successUserScoreShapeGuid");
            failureUserScoreShapeGuid = (Guid) xelement.Attribute("failureUserScoreShapeGuid");

            surveyPassingScoreShapeGuid = (Guid) xelement.Attribute("surveyPassingScoreShapeGuid");
            successPassingScoreShapeGuid = (Guid) xelement.Attribute("successPassingScoreShapeGuid");
            failurePassingScoreShapeGuid = (Guid) xelement.Attribute("failurePassingScoreShapeGuid");

            surveyUserScoreLabelGuid = (Guid) xelement.Attribute("surveyUserScoreLabelGuid");
            successUserScoreLabelGuid = (Guid) xelement.Attribute("successUserScoreLabelGuid");
            failureUserScoreLabelGuid = (Guid) xelement.Attribute("failureUserScoreLabelGuid");

            surveyPassingScoreLabelGuid = (Guid) xelement.Attribute("surveyPassingScoreLabelGuid");
            successPassingScoreLabelGuid = (Guid) xelement.Attribute("successPassingScoreLabelGuid");
            failurePassingScoreLabelGuid = (Guid) xelement.Attribute("failurePassingScoreLabelGuid");

            surveyReviewGuid = (Guid) xelement.Attribute("surveyReviewGuid");
            successReviewGuid = (Guid) xelement.Attribute("successReviewGuid");
            failureReviewGuid = (Guid) xelement.Attribute("failureReviewGuid");

            surveyPrintGuid = (Guid) xelement.Attribute("surveyPrintGuid");
            successPrintGuid = (Guid) xelement.Attribute("successPrintGuid");
            failurePrintGuid = (Guid) xelement.Attribute("failurePrintGuid");

            surveyRetryGuid = (Guid?) xelement.Attribute("surveyRetryGuid") ?? Guid.Empty;
            successRetryGuid = (Guid) xelement.Attribute("successRetryGuid");
            failureRetryGuid = (Guid) xelement.Attribute("failureRetryGuid");

            successtriggerguid = (Guid) xelement.Attribute("successtriggerguid");
            failuretriggerguid = (Guid) xelement.Attribute("failuretriggerguid");
            successguid = (Guid)xelement.Attribute("successguid");
            failureguid = (Guid)xelement.Attribute("failureguid");
            // String casts yield null for a missing attribute, so the finish URLs and variable
            // names can come back null rather than their field defaults.
            resultFinishUrlSuccess = (string)xelement.Attribute("resultFinishUrlSuccess");
            resultFinishUrlFailure = (string)xelement.Attribute("resultFinishUrlFailure");

            scorepointsvarname = (string)xelement.Attribute("scorepointsvarname");
            scorepctvarname = (string)xelement.Attribute("scorepctvarname");
            passpointsvarname = (string)xelement.Attribute("passpointsvarname");
            passpctvarname = (string)xelement.Attribute("passpctvarname");

            // The enum settings are read by attribute name through the generic Attribute helper,
            // matching the names EnumValue.ToXAttribute wrote.
            quizAttempts = xelement.Attribute<InteractionAttempts>("quizAttempts");
            type = xelement.Attribute<ResultSlideType>("resultType");
            finishActionSuccess = xelement.Attribute<ResultFinishAction>("finishActionSuccess");

            finishActionFailure = xelement.Attribute<ResultFinishAction>("finishActionFailure");
            // A missing serializedquiz or unusedOptionShapes element sets the field to null
            // instead of keeping an earlier value.
            serializedquiz = xelement.HasElement("serializedquiz") ? new QuizmakerQuiz(xelement.Element("serializedquiz")
                , context) : null;
            unusedOptionShapes = xelement.HasElement("unusedOptionShapes") ?
                new UnusedShapesCollection(xelement.Element("unusedOptionShapes"), context) :
                null;
        }

        /// <summary>
        /// Removes the first slide trigger in the NextButton group and stops. At most one trigger
        /// is removed, and the loop never advances after the collection has changed.
        /// </summary>
        private void RemoveNextButtonTrigger()
        {
            foreach (var trigger in Slide.Triggers.AsReadOnly())
            {
                if (trigger.Group == TriggerGroup.NextButton)
                {
                    Slide.Triggers.Remove(trigger);
                    return;
                }
            }
        }

        /// <summary>
        /// Create new quiz
        /// </summary>
        /// <param name="slide">The slide to create it for</param>
        /// <returns>The <see cref="QuizmakerQuiz"/></returns>
        private QuizmakerQuiz CreateQuiz(ISlideBase slide)
        {
            // Requires Project to be a Story, since QuizManager is read from it without a null
            // check. The new quiz is built for the given slide, registered, and becomes the linked
            // quiz when its Guid is stored in quizguid.
            Story story = Project as Story;
            QuizmakerQuiz myQuiz = new QuizmakerQuiz(story, slide);
            story.QuizManager.AddQuiz(myQuiz);
            quizguid = myQuiz.Guid;
            return myQuiz;
        }

        #region Serializtion Members
        private QuizmakerResultsInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// Returns the names of the quiz score and passing score variables.
        /// </summary>
        public System.Collections.Generic.List<string> SpecialVariableNames()
        {
            // The list always has four entries, in the order score points, score percent, pass
            // points, pass percent. A missing quiz, or a variable that is not found, leaves an
            // empty string in its place, so callers can index by position. GetQuiz may create a
            // quiz when the slide has an owner.
            List<string> variables = new List<string>();
            IQuiz quiz = GetQuiz();
            if (quiz != null)
            {
                // Each variable is found by the Guid the quiz stores for it, so names follow any
                // renames done in the project.
                IVariable variable = Project.Variables.Find(quiz.ScorePointsGuid);
                variables.Add(variable != null ? variable.Name : string.Empty);
                variable = Project.Variables.Find(quiz.ScorePctGuid);
                variables.Add(variable != null ? variable.Name : string.Empty);
                variable = Project.Variables.Find(quiz.PassPointsGuid);
                variables.Add(variable != null ? variable.Name : string.Empty);
                variable = Project.Variables.Find(quiz.PassPctGuid);
                variables.Add(variable != null ? variable.Name : string.Empty);
            }
            else
            {
                variables.Add("");
                variables.Add("");
                variables.Add("");
                variables.Add("");
            }
            return variables;
        }


        /// <summary>
        /// Gets the <see cref="IInteraction.InteractionType"/> for this instance.
        /// </summary>
        /// <returns>
        /// An <see cref="InteractionType"/> that represents the type of interaction.
        /// </returns>
        public override InteractionType InteractionType => InteractionType.Results;


        /// <summary>
        /// Gets the default name for a new instance these objects.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> that represents the name to assign to a new object instance of this type.
        /// </value>
        protected override string DefaultName => Resx.ResultSlideInteractionName;

        /// <summary>
        /// Horizontal and vertical centre of the slide. Every layout position in this class is an
        /// offset from these; on a 720 by 540 slide they are 360 and 270.
        /// </summary>
        private float CenterX => Slide.Size.Width / 2;

        private float CenterY => Slide.Size.Height / 2;

        /// <summary>
        /// Gets a value indicating whether the interaction has a review mode. Sometimes the review
        /// mode will collapse into the default mode for some interactions.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this interaction has a review mode; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// This would be false in cases where quizzing is turned off.
        /// </remarks>
        protected override bool HasReviewMode => false;


        /// <summary>
        /// Gets a value indicating whether the current slide supports the interaction.
        /// </summary>
        /// <value>
        /// <c>true</c> if the current slide supports interaction; otherwise, <c>false</c>.
        /// </value>
        public override bool SlideSupportsInteraction => true;

        /// <summary>
        /// Gets the type of the result slide.
        /// </summary>
        /// <value>
        /// The type of the result slide.
        /// </value>
        public ResultSlideType ResultSlideType => type;

        /// <summary>
        /// Gets or sets the source of this interaction.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public ResultsInteractionSource Source
        {
            get
            {
                // Always reports QuizmakerImport; the setter ignores the value.
                return ResultsInteractionSource.QuizmakerImport;
            }
            set
            {
            }
        }

        /// <summary>
        /// A Quizmaker result slide has one layout, so the legacy layout is the same one.
        /// </summary>
        public void CreateResultSlideLegacyShapes(ResultSlideType type) => CreateResultSlideShapes(type);

        /// <summary>
        /// Sends one analytics event tagged with the source, which is always QuizmakerImport, and
        /// with the current result slide type.
        /// </summary>
        public void ReportResultSlideInsertion()
        {
            Zaldaren.Instances.Analytics.Track("results-slide-inserted",
                new Dictionary<string, object>
                {
                    ["results-slide-source"] = this.Source,
                    ["results-slide-type"] = this.ResultSlideType
                });
        }

        /// <summary>
        /// Creates the result slide shapes.
        /// </summary>
        public void CreateResultSlideShapes(ResultSlideType type)
        {
            // Don't register undo for the generated shapes
            using (UndoManager?.DisableUndoRegistration())
            {
                // Storing the type first matters, because UpdateTriggers and the review-button
                // step at the end both branch on it.
                this.type = type;
                var myslide = Slide as ISlide;
                // A survey gets a thank-you heading at the top centre. Its body text and check
                // mark are added in the Survey branch further down.
                if (this.type == ResultSlideType.Survey)
                {
                    ITextBox textBox = ShapeFactory.CreateShape<ITextBox>(myslide);
                    textBox.PlaceholderType = PlaceholderType.Body;
                    textBox.Text = Resx.ResultSlideThankYouText;
                    textBox.ResizeToFitText();
                    // Heading is centred horizontally and placed textspacing below the top edge.
                    // ResizeToFitText runs first so the width used for centring is the fitted one.
                    textBox.Location = new RectangleF(CenterX - textBox.Width / 2, textspacing, textBox.Width, textBox.Height);
                }

                if (this.type == ResultSlideType.Graded)
                {
                    // The success layer is created in the slide's layer collection and its Guid
                    // stored at once. SubSlideSuccess, the score shape creators and UpdateTriggers
                    // all find the layer through successguid.
                    ISubSlide successSlide = new ElbeLia.Shapes.Interactions.ResultSubSlide(myslide.SubSlides);
                    successguid = successSlide.Guid;
                    successSlide.Appearance.FillType = FillType.Solid;
                    successSlide.Name = Resx.ResultSlideSuccessSubSlideName;

                    ITextBox textBox = ShapeFactory.CreateShape<ITextBox>(successSlide);
                    textBox.PlaceholderType = PlaceholderType.Body;
                    textBox.Text = Resx.ResultSlideResultsText;
                    textBox.ResizeToFitText();
                    textBox.Location = new RectangleF(CenterX - textBox.Width / 2, textspacing, textBox.Width, textBox.Height);
                    ITextBox passedTextBox = ShapeFactory.CreateShape<ITextBox>(successSlide);
                    passedTextBox.Text = Resx.ResultSlideSuccessTextBoxText;
                    passedTextBox.ResizeToFitText(false);
                    // The pass message sits below the centre line. With CenterY 270 and
                    // textspacing 20 its top is 270 + 59 + 20 = 349.
                    passedTextBox.Location = new RectangleF(CenterX - passedTextBox.Width / 2, CenterY + 59 + textspacing, passedTextBox.Width, passedTextBox.Height);
                    
                    // Vertical centre of the pass message, reused to align both the success check
                    // mark and the failure cross so the two layers match. A 30-high message at 349
                    // gives 364, so a 26-high icon starts at 351.
                    float passedCenterY = passedTextBox.Location.Y + passedTextBox.Height / 2;
                    
                    IShape passedBoxShape = CreateCheckBoxShape(successSlide);
                    // The icon sits buttongap to the left of the message: its right edge is the
                    // text's left edge minus 10.
                    passedBoxShape.Location = new RectangleF(passedTextBox.Left - buttongap - passedBoxShape.Width, passedCenterY - passedBoxShape.Height / 2, passedBoxShape.Width, passedBoxShape.Height);

                    // These look up the success layer through successguid. Nothing is created if
                    // the quiz or its score variables are missing, so the layer may end up without
                    // score rows.
                    CreateUserScoreShape(ResultSlideBaseType.Success);
                    CreatePassingScoreShape(ResultSlideBaseType.Success);
                    
                    // Adds the horizontal divider at the centre and the results caption just below
                    // it.
                    CreateLineAndResultsText(successSlide);

                    ISubSlide failSlide = new ElbeLia.Shapes.Interactions.ResultSubSlide(myslide.SubSlides);
                    // The failure layer is built the same way as the success layer, and its Guid
                    // is stored before the score shapes look it up.
                    failureguid = failSlide.Guid;
                    failSlide.Appearance.FillType = FillType.Solid;
                    failSlide.Name = Resx.ResultSlideFailureSubSlideName;
                    textBox = ShapeFactory.CreateShape<ITextBox>(failSlide);
                    textBox.PlaceholderType = PlaceholderType.Body;
                    textBox.Text = Resx.ResultSlideResultsText;
                    textBox.ResizeToFitText();
                    textBox.Location = new RectangleF(CenterX - textBox.Width / 2, textspacing, textBox.Width, textBox.Height);

                    ITextBox myTextBox = ShapeFactory.CreateShape<ITextBox>(failSlide);
                    myTextBox.Text = Resx.ResultSlideFailureTextBoxText;
                    myTextBox.ResizeToFitText(false);
                    // The failure message reuses the success message's top, so both layers show
                    // their message on the same row.
                    myTextBox.Location = new RectangleF(CenterX - myTextBox.Width / 2, passedTextBox.Top, myTextBox.Width, myTextBox.Height);
                    // The failure icon is a cross styled like the check mark: red fill, white 1.5
                    // outline and the same semi-transparent shadow, sized 26 by 26.
                    MultiplyShape failureSlideshape = ShapeFactory.Create<MultiplyShape>(failSlide);
                    failureSlideshape.Appearance.SolidFill.Color = ThemeColor.FromColor(Color.Red, 100000);
                    failureSlideshape.Appearance.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
                    failureSlideshape.Appearance.LineStyle.LineWidth = 1.5f;
                    failureSlideshape.Appearance.Shadow.Color = ThemeColor.FromColor(Color.FromArgb(62, Color.Black), 100000);
                    failureSlideshape.Appearance.Shadow.Blur = 3f;
                    failureSlideshape.Appearance.Shadow.Distance = 3f;
                    failureSlideshape.Width = 26f;
                    failureSlideshape.Height = 26f;
                    // Placed buttongap left of the failure message and centred on passedCenterY
                    // from the success layer.
                    failureSlideshape.Location = new RectangleF(myTextBox.Left - buttongap - failureSlideshape.Width, passedCenterY - failureSlideshape.Height / 2, failureSlideshape.Width, failureSlideshape.Height);

                    CreateUserScoreShape(ResultSlideBaseType.Failure);
                    CreatePassingScoreShape(ResultSlideBaseType.Failure);
                    CreateLineAndResultsText(failSlide);
                }
                else if (this.type == ResultSlideType.Survey)
                {
                    // Survey body text is centred on the slide, with the check mark to its left,
                    // separated by buttongap and vertically centred on CenterY.
                    ITextBox myTextBox = ShapeFactory.CreateShape<ITextBox>(Slide);
                    myTextBox.Text = Resx.ResultSlideSurveyTextBoxText;
                    myTextBox.ResizeToFitText(false);
                    myTextBox.Location = new RectangleF(CenterX - myTextBox.Width / 2, CenterY - myTextBox.Height / 2, myTextBox.Width, myTextBox.Height);

                    IShape surveyBoxShape = this.CreateCheckBoxShape(Slide);
                    surveyBoxShape.Location = new RectangleF(myTextBox.Left - surveyBoxShape.Width - buttongap, CenterY - surveyBoxShape.Height / 2, surveyBoxShape.Width, surveyBoxShape.Height);
                }

                // Creates or refreshes the layer-showing triggers. It acts only for a graded
                // layout and only when a quiz is found.
                UpdateTriggers();

                // A survey gets a review button on the main slide; any other type gets one on each
                // layer. A layer that cannot be found gets nothing.
                if (this.ResultSlideType == ResultSlideType.Survey)
                {
                    this.CreateReviewShape(ResultSlideBaseType.Root);
                }
                else
                {
                    this.CreateReviewShape(ResultSlideBaseType.Success);
                    this.CreateReviewShape(ResultSlideBaseType.Failure);
                }
            }
        }

        /// <summary>
        /// Keeps one OnStart trigger per layer that shows that layer, each with a single condition
        /// rebuilt from the quiz's current settings. Existing triggers have their conditions
        /// cleared first, so repeated calls do not pile up conditions. The method does nothing
        /// without a quiz or outside the Graded type.
        /// </summary>
        public void UpdateTriggers()
        {
            IQuiz myquiz = GetQuiz();
            if (myquiz != null)
            {
                ISlide myslide = Slide as ISlide;
                ISubSlide failSlide = SubSlideFailure;
                ISubSlide successSlide = SubSlideSuccess;
                if (type == ResultSlideType.Graded)
                {
                    // When results slides are used and the quiz must be passed, the layers branch
                    // on the quiz's Passed variable. Otherwise they compare score points with pass
                    // points directly. For example, with 7 points scored and 8 needed, success
                    // (>=) is false and failure (<) is true, so exactly one layer is shown.
                    bool passedSuccess = myquiz.ResultsMode == Enums.QuizResultsMode.ResultsSlides && myquiz.MustPass;
                    if (successSlide != null)
                    {
                        var trigger = SuccessTrigger;
                        if (trigger == null)
                        {
                            // A new trigger is named from resources, fires on OnStart, shows the
                            // success layer, and is added to the main slide's triggers.
                            trigger = TriggerBaseCreator.Create(Resx.ResultSlideSuccessTriggerName, TriggerType.Internal, null);
                            successtriggerguid = trigger.Guid;
                            trigger.Data.Action = Action.showSubSlide;
                            trigger.Data.OnStringEvent = "OnStart";
                            trigger.Data.ShowSubSlideGuid = successSlide.Guid;
                            myslide.Triggers.Add(trigger);
                        }
                        else
                        {
                            // An existing trigger keeps its action and target; only its conditions
                            // are rebuilt.
                            trigger.Conditions.Clear();
                        }
                        ITriggerConditionItem condition = trigger.Conditions.AddCondition(null);
                        if (passedSuccess)
                        {
                            condition.VariableGuid = myquiz.PassedGuid;
                            condition.BoolValue = "True";
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.Equality;
                        }
                        else
                        {
                            condition.VariableGuid = myquiz.ScorePointsGuid;
                            condition.Variable2Guid = myquiz.PassPointsGuid;
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.GreaterThanOrEqualTo;
                        }
                        trigger.Conditions.Add(condition);
                    }
                    if (failSlide != null)
                    {
                        var failTrigger = FailureTrigger;
                        if (failTrigger == null)
                        {
                            failTrigger = TriggerBaseCreator.Create(Resx.ResultSlideFailureTriggerName, TriggerType.Internal, null);
                            failuretriggerguid = failTrigger.Guid;
                            failTrigger.Data.Action = Action.showSubSlide;
                            failTrigger.Data.OnStringEvent = "OnStart";
                            failTrigger.Data.ShowSubSlideGuid = failSlide.Guid;
                            myslide.Triggers.Add(failTrigger);
                        }
                        else
                        {
                            failTrigger.Conditions.Clear();
                        }
                        // The failure condition mirrors the success one: Passed equal to False, or
                        // score points less than pass points.
                        ITriggerConditionItem condition = failTrigger.Conditions.AddCondition(null);
                        if (passedSuccess)
                        {
                            condition.VariableGuid = myquiz.PassedGuid;
                            condition.BoolValue = "False";
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.Equality;
                        }
                        else
                        {
                            condition.VariableGuid = myquiz.ScorePointsGuid;
                            condition.Variable2Guid = myquiz.PassPointsGuid;
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.LessThan;
                        }
                    }
                    // Sets the slide's selected time manager to the slide itself with reason
                    // Remove, after the triggers have been changed.
                    myslide.SetSelectedTimeManager(myslide as ITimeManager, TimeManagerChangeReason.Remove);
                }
            }
        }

        /// <summary>
        /// Creates the check box shape.
        /// </summary>
        /// <param name="slide">The slide.</param>
        public IShape CreateCheckBoxShape(ISlideBase slide)
        {
            // Green check mark with a white 1.5 outline and a semi-transparent black shadow, sized
            // 31 wide by 26 high. The caller positions it.
            CheckMarkShape checkMark = ShapeFactory.Create<CheckMarkShape>(slide);
            checkMark.Appearance.SolidFill.Color = ThemeColor.FromColor(Color.Green, 100000);
            checkMark.Appearance.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
            checkMark.Appearance.LineStyle.LineWidth = 1.5f;
            checkMark.Appearance.Shadow.Color = ThemeColor.FromColor(Color.FromArgb(62, Color.Black), 100000);
            checkMark.Appearance.Shadow.Blur = 3f;
            checkMark.Appearance.Shadow.Distance = 3f;
            checkMark.Height = 26f;
            checkMark.Width = 31f;
            return checkMark;
        }

        /// <summary>
        /// Creates the line and results text.
        /// </summary>
        /// <param name="slide">The slide.</param>
        public void CreateLineAndResultsText(ISlideBase slide)
        {
            // Full-width divider at CenterY, inset 40 from each side. On a 720-wide slide it runs
            // from 40 to 680 with zero height. Its width comes from the given slide's size and its
            // height from this interaction's slide.
            Shape myshape = (Shape)ShapeFactory.Create<LineShape>(slide);
            myshape.Location = new RectangleF(40f, CenterY, slide.Size.Width - 80f, 0.0f);
            myshape.Appearance.LineStyle.LineWidth = 1.5f;
            myshape.Appearance.LineType = Enums.LineType.Solid;
            myshape.Appearance.SolidLine.Color = ThemeColor.FromTheme(ThemeColorType.Dark1, 100000);
            myshape.Appearance.Shadow.Distance = 3f;
            myshape.Appearance.Shadow.Color = ThemeColor.FromColor(Color.FromArgb(62, Color.Black), 100000);
            myshape.Appearance.Shadow.Blur = 3f;
            ITextBox simpleTextShape = ShapeFactory.CreateShape<ITextBox>(slide);
            simpleTextShape.PlaceholderType = PlaceholderType.Body;
            simpleTextShape.Text = Resx.ResultSlideResultText;
            simpleTextShape.ResizeToFitText();
            // Results caption centred horizontally, textspacing below the divider.
            simpleTextShape.Location = new RectangleF(CenterX - simpleTextShape.Width / 2f, CenterY + textspacing, simpleTextShape.Width, simpleTextShape.Height);
        }

        /// <summary>
        /// Gets a list of all the shapes in this interaction
        /// defiend for interactions like Hotspots, or HotGrids
        /// </summary>
        public IReadOnlyList<IShape> AllShapes
        {
            get
            {
                // Main slide shapes followed by every layer's shapes, with null entries dropped.
                // ExSlideBase must be an ISlide, as the cast throws otherwise.
                var shapes = Slide.Shapes.Where(shape => shape != null).ToList();
                shapes.AddRange(((ISlide)ExSlideBase).SubSlides.SelectMany(subSlide => subSlide.Shapes).
                    Where(shape => shape != null));
                return shapes;
            }
        }

        /// <summary>
        /// Gets the quiz associated with this interaction
        /// </summary>
        /// <returns>The associated object</returns>
        public IQuiz GetQuiz()
        {
            // This lookup also creates and registers a new quiz when none matches quizguid and the
            // slide has an owner. Calling it on an owned slide whose quiz is gone therefore
            // relinks quizguid to a fresh quiz.
            IQuiz quiz = GetQuiz(Slide.Owner != null);
            return quiz;
        }

        private QuizmakerQuiz GetQuizmakerQuiz()
        {
            // The cast assumes the linked quiz is a QuizmakerQuiz; any other IQuiz type makes it
            // throw.
            return (QuizmakerQuiz)GetQuiz();
        }

        /// <summary>
        /// Gets the quiz associated with this interaction
        /// </summary>
        /// <returns>The associated object</returns>
        private QuizmakerQuiz GetQuiz(bool create)
        {
            // Linear search of QuizManager.GetQuizzes by quizguid. With create false it returns
            // null when nothing matches; with create true it falls back to CreateQuiz, which also
            // relinks quizguid.
            foreach (IQuiz myQuiz in Story.QuizManager.GetQuizzes())
            {
                if (myQuiz.Guid == quizguid)
                {
                    return (QuizmakerQuiz)myQuiz;
                }
            }

            if (create)
            {
                return CreateQuiz(Slide);
            }

            return null;
        }

        private QuizmakerQuiz GetQuizFromAllQuizzes()
        {
            // Same search, but over GetAllQuizzes instead of GetQuizzes, and it never creates a
            // quiz. Variable updates and slide removal use it.
            foreach (IQuiz myQuiz in Story.QuizManager.GetAllQuizzes())
            {
                if (myQuiz.Guid == quizguid)
                {
                    return (QuizmakerQuiz)myQuiz;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the success subslide.
        /// </summary>
        /// <value>
        /// The success subslide.
        /// </value>
        public ISubSlide SubSlideSuccess => GetSubSlide(successguid);
        

        /// <summary>
        /// Gets the failure subslide.
        /// </summary>
        /// <value>
        /// The failure subslide.
        /// </value>
        public ISubSlide SubSlideFailure => GetSubSlide(failureguid);
        

        /// <summary>
        /// Gets the success trigger.
        /// </summary>
        /// <value>
        /// The success trigger.
        /// </value>
        public ITriggerBase SuccessTrigger => Slide.Triggers.GetTrigger(successtriggerguid);
        

        /// <summary>
        /// Gets the failure trigger.
        /// </summary>
        /// <value>
        /// The failure trigger.
        /// </value>
        public ITriggerBase FailureTrigger => Slide.Triggers.GetTrigger(failuretriggerguid);


        /// <summary>Gets the quiz attempts.</summary>
        /// <value>The quiz attempts.</value>
        public InteractionAttempts QuizAttempts
        {
            get { return quizAttempts; }
            set 
            { 
                // Only an actual change records undo history.
                if (quizAttempts != value)
                {
                    AddHistory("Attempts");
                    quizAttempts = value; 
                }
            }
        }

        /// <summary>
        /// Creates the collection on first access, so code reading through this property never sees
        /// null.
        /// </summary>
        private UnusedShapesCollection UnusedOptionShapes => unusedOptionShapes ?? (unusedOptionShapes = new UnusedShapesCollection());

        /// <summary>Gets or sets a value indicating whether the user score is displayed on the result slide.</summary>
        /// <value><c>true</c> if the user score is displayed; otherwise, <c>false</c>.</value>
        public bool GetShowUserScore(ResultSlideBaseType slideType)
        {
            // Visibility is not stored anywhere. It is true exactly when the slot's value box can
            // be found.
            return GetUserScoreShape(slideType) != null;
        }

        public void SetShowUserScore(ResultSlideBaseType slideType, bool show)
        {
            // Does nothing when the state already matches. The interaction and the slot's shape
            // collection join one undo group, and if the slot's slide or layer is missing nothing
            // else changes.
            if (GetShowUserScore(slideType) != show)
            {
                using (IUndoGroup undoGoup = UndoManager.BeginUndoGrouping("User Score"))
                {
                    undoGoup.Add(this);
                    ISlideBase parent = GetSlideForType(slideType);
                    if (parent != null)
                    {
                        undoGoup.Add(parent.Shapes);
                        if (show)
                        {
                            CreateUserScoreShape(slideType);
                        }
                        else
                        {
                            RemoveUserScoreShape(slideType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The survey slot (Root) looks in the interaction's Shapes; Success and Failure look
        /// inside their layer and return null when the layer is missing.
        /// </summary>
        public IShape GetUserScoreShape(ResultSlideBaseType slideType)
        {
            IShape result = null;
            switch (slideType)
            {
                case ResultSlideBaseType.Root:
                    result = Shapes.GetShape(surveyUserScoreShapeGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide success = SubSlideSuccess;
                    if (success != null)
                    {
                        result = success.Shapes.GetShape(successUserScoreShapeGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        result = failure.Shapes.GetShape(failureUserScoreShapeGuid);
                    }
                    break;
            }
            return result;
        }

        private void CreateUserScoreShape(ResultSlideBaseType slideType)
        {
            // Make sure the the varaible exists
            IQuiz quiz = GetQuiz();
            // Both score variables of the quiz must exist, because the value text is built from
            // their names; without them neither the value box nor its caption is made.
            if (quiz != null)
            {
                IVariable pct = Project.Variables.Find(quiz.ScorePctGuid);
                IVariable points = Project.Variables.Find(quiz.ScorePointsGuid);
                if (pct != null && points != null)
                {
                    ISlideBase slide = GetSlideForType(slideType);
                    if (slide == null)
                    {
                        return;
                    }
                    // A parked shape for this slot is put back on the slide and reused as it is.
                    // Its Guid field already points at it, so only a brand-new shape needs the
                    // Guid and layout set below. A parked shape that is not a text box counts as
                    // absent.
                    ITextBox userScoreShape = AddUnusedOptionShape(UserScoreShapePrefix, slideType, slide) as ITextBox;
                    if (userScoreShape == null)
                    {
                        // Create the new shape
                        userScoreShape = ShapeFactory.Create<ResultVarTextBox>(slide);
                        // Anything other than Success or Failure is stored as the survey slot.
                        if (slideType == ResultSlideBaseType.Success)
                        {
                            successUserScoreShapeGuid = userScoreShape.Guid;
                        }
                        else if (slideType == ResultSlideBaseType.Failure)
                        {
                            failureUserScoreShapeGuid = userScoreShape.Guid;
                        }
                        else
                        {
                            surveyUserScoreShapeGuid = userScoreShape.Guid;
                        }
                        userScoreShape.PlaceholderType = PlaceholderType.Body;
                        // The value text is a resource format filled with the percent and points
                        // variable names.
                        userScoreShape.Text = string.Format(Resx.ResultSlideYourVarsTextBoxText, pct.Name, points.Name);
                        // The value box sits right of centre, two rows above the centre line. With
                        // CenterY 270, textspacing 20 and height 30 its top is 270 - 2 × 50 = 170.
                        userScoreShape.Location = new RectangleF(CenterX + innermargin, CenterY - 2 * (textspacing + userScoreShape.Height), userScoreShape.Width, userScoreShape.Height);
                        userScoreShape.Autofit = Project.UseNewAutofitDefaults ? Enums.Autofit.Text : Enums.Autofit.Shape;
                        userScoreShape.VerticalAlign = Enums.VerticalAlign.Top;
                        userScoreShape.WrapText = true;
                        // Widened to stop innermargin before the right edge: on a 720-wide slide a
                        // left edge of 400 gives a width of 280.
                        userScoreShape.Width = Slide.Size.Width - userScoreShape.Left - innermargin;
                    }
                    // The caption is ensured for reused and new value boxes alike.
                    CreateUserScoreLabelShape(slideType);
                }
            }
        }

        private void RemoveUserScoreShape(ResultSlideBaseType slideType)
        {
            // Removes the value box and then its caption. Either may already be gone, and each is
            // deleted with DeleteReason.UserRequested.
            IShape userScore = GetUserScoreShape(slideType);
            if (userScore != null)
            {
                userScore.Delete(DeleteReason.UserRequested);
            }
            RemoveUserScoreLabelShape(slideType);
        }

        private IShape GetUserScoreLabelShape(ResultSlideBaseType slideType)
        {
            IShape label = null;
            switch (slideType)
            {
                case ResultSlideBaseType.Root:
                    label = Shapes.GetShape(surveyUserScoreLabelGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide success = SubSlideSuccess;
                    if (success != null)
                    {
                        label = success.Shapes.GetShape(successUserScoreLabelGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        label = failure.Shapes.GetShape(failureUserScoreLabelGuid);
                    }
                    break;
            }
            return label;
        }

        private void CreateUserScoreLabelShape(ResultSlideBaseType slideType)
        {
            // Skips when a caption already exists for the slot, so calling it again adds nothing.
            if (GetUserScoreLabelShape(slideType) == null)
            {
                ISlideBase slide = GetSlideForType(slideType);
                if (slide == null)
                {
                    return;
                }
                IShape userScoreLabel = AddUnusedOptionShape(UserScoreLabelPrefix, slideType, slide);
                if (userScoreLabel == null)
                {
                    // Create the new shape
                    userScoreLabel = ShapeFactory.CreateShape<ITextBox>(slide);
                    if (slideType == ResultSlideBaseType.Success)
                    {
                        successUserScoreLabelGuid = userScoreLabel.Guid;
                    }
                    else if (slideType == ResultSlideBaseType.Failure)
                    {
                        failureUserScoreLabelGuid = userScoreLabel.Guid;
                    }
                    else
                    {
                        surveyUserScoreLabelGuid = userScoreLabel.Guid;
                    }
                    userScoreLabel.PlaceholderType = PlaceholderType.Body;
                    userScoreLabel.Text = Resx.ResultSlideYourScoreText;
                    // The caption mirrors the value box to the left of centre on the same row.
                    // With width 100 and innermargin 40 its left edge is 360 - 100 - 40 = 220.
                    userScoreLabel.Location = new RectangleF(CenterX - userScoreLabel.Width - innermargin, CenterY - 2 * (textspacing + userScoreLabel.Height), userScoreLabel.Width, userScoreLabel.Height);
                }
            }
        }

        private void RemoveUserScoreLabelShape(ResultSlideBaseType slideType)
        {
            IShape userScoreLabel = GetUserScoreLabelShape(slideType);
            if (userScoreLabel != null)
            {
                userScoreLabel.Delete(DeleteReason.UserRequested);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the passing score is displayed on the result slide.
        /// </summary>
        public bool GetShowPassingScore(ResultSlideBaseType slideType)
        {
            return GetPassingScoreShape(slideType) != null;
        }

        public void SetShowPassingScore(ResultSlideBaseType slideType, bool show)
        {
            // Same pattern as SetShowUserScore: no change means no work, and create or remove runs
            // inside a Passing Score undo group.
            if (GetShowPassingScore(slideType) != show)
            {
                using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping("Passing Score"))
                {
                    undoGroup.Add(this);
                    ISlideBase parent = GetSlideForType(slideType);
                    if (parent != null)
                    {
                        undoGroup.Add(parent.Shapes);
                        if (show)
                        {
                            CreatePassingScoreShape(slideType);
                        }
                        else
                        {
                            RemovePassingScoreShape(slideType);
                        }
                    }
                }
            }
        }

        private IShape GetPassingScoreShape(ResultSlideBaseType slideType)
        {
            IShape result = null;
            switch (slideType)
            {
                case ResultSlideBaseType.Root:
                    result = Shapes.GetShape(surveyPassingScoreShapeGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide success = SubSlideSuccess;
                    if (success != null)
                    {
                        result = success.Shapes.GetShape(successPassingScoreShapeGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        result = failure.Shapes.GetShape(failurePassingScoreShapeGuid);
                    }
                    break;
            }
            return result;
        }

        private void CreatePassingScoreShape(ResultSlideBaseType slideType)
        {
            // Make sure the the varaible exists
            IQuiz quiz = GetQuiz();
            if (quiz != null)
            {
                // Reads the variables through Slide.Project, and needs both pass variables,
                // because the value text is built from their names.
                IVariable pct = Slide.Project.Variables.Find(quiz.PassPctGuid);
                IVariable points = Slide.Project.Variables.Find(quiz.PassPointsGuid);
                if (pct != null && points != null)
                {
                    ISlideBase slide = GetSlideForType(slideType);
                    if (slide == null)
                    {
                        return;
                    }
                    // A parked passing score box for this slot is reused, and its Guid field
                    // already refers to it.
                    ITextBox passingScoreShape = AddUnusedOptionShape(PassingScoreShapePrefix, slideType, slide) as ITextBox;
                    if (passingScoreShape == null)
                    {
                        // Create the new shape
                        passingScoreShape = ShapeFactory.Create<ResultVarTextBox>(slide);
                        if (slideType == ResultSlideBaseType.Success)
                        {
                            successPassingScoreShapeGuid = passingScoreShape.Guid;
                        }
                        else if (slideType == ResultSlideBaseType.Failure)
                        {
                            failurePassingScoreShapeGuid = passingScoreShape.Guid;
                        }
                        else
                        {
                            surveyPassingScoreShapeGuid = passingScoreShape.Guid;
                        }
                        passingScoreShape.PlaceholderType = PlaceholderType.Body;
                        passingScoreShape.Text = string.Format(Resx.ResultSlidePassingVarsTextBoxText, pct.Name, points.Name);
                        // The passing score row is one row above the centre line: 270 - 20 - 30 =
                        // 220 for height 30, directly below the user score row at 170.
                        passingScoreShape.Location = new RectangleF(CenterX + innermargin, CenterY - textspacing - passingScoreShape.Height, passingScoreShape.Width, passingScoreShape.Height);
                        passingScoreShape.Autofit = Project.UseNewAutofitDefaults ? Enums.Autofit.Text : Enums.Autofit.Shape;
                        passingScoreShape.VerticalAlign = Enums.VerticalAlign.Top;
                        passingScoreShape.WrapText = true;
                        passingScoreShape.Width = Slide.Size.Width - passingScoreShape.Left - innermargin;
                    }
                    CreatePassingScoreLabelShape(slideType);
                }
            }
        }

        private void RemovePassingScoreShape(ResultSlideBaseType slideType)
        {
            IShape passingScore = GetPassingScoreShape(slideType);
            if (passingScore != null)
            {
                passingScore.Delete(DeleteReason.UserRequested);
            }
            RemovePassingScoreLabelShape(slideType);
        }

        private IShape GetPassingScoreLabelShape(ResultSlideBaseType slideType)
        {
            IShape label = null;
            switch (slideType)
            {
                case ResultSlideBaseType.Root:
                    label = Shapes.GetShape(surveyPassingScoreLabelGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide success = SubSlideSuccess;
                    if (success != null)
                    {
                        label = success.Shapes.GetShape(successPassingScoreLabelGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        label = failure.Shapes.GetShape(failurePassingScoreLabelGuid);
                    }
                    break;
            }
            return label;
        }

        private void CreatePassingScoreLabelShape(ResultSlideBaseType slideType)
        {
            // Unlike the user score caption, this does not check the slot's slide for null itself.
            // It relies on CreatePassingScoreShape having found one.
            if (GetPassingScoreLabelShape(slideType) == null)
            {
                ISlideBase slide = GetSlideForType(slideType);
                // The ITextBox cast means a parked caption of another shape type counts as absent,
                // and a new caption is made.
                IShape passingScoreLabel = AddUnusedOptionShape(PassingScoreLabelPrefix, slideType, slide) as ITextBox;
                if (passingScoreLabel == null)
                {
                    // Create the new shape
                    passingScoreLabel = ShapeFactory.CreateShape<ITextBox>(slide);
                    if (slideType == ResultSlideBaseType.Success)
                    {
                        successPassingScoreLabelGuid = passingScoreLabel.Guid;
                    }
                    else if(slideType == ResultSlideBaseType.Failure)
                    {
                        failurePassingScoreLabelGuid = passingScoreLabel.Guid;
                    }
                    else
                    {
                        surveyPassingScoreLabelGuid = passingScoreLabel.Guid;
                    }
                    passingScoreLabel.PlaceholderType = PlaceholderType.Body;
                    passingScoreLabel.Text = Resx.ResultSlidePassingScoreText;
                    passingScoreLabel.Location = new RectangleF(CenterX - passingScoreLabel.Width - innermargin, CenterY - textspacing - passingScoreLabel.Height, passingScoreLabel.Width, passingScoreLabel.Height);
                }
            }
        }

        private void RemovePassingScoreLabelShape(ResultSlideBaseType slideType)
        {
            IShape passingScoreLabel = GetPassingScoreLabelShape(slideType);
            if (passingScoreLabel != null)
            {
                passingScoreLabel.Delete(DeleteReason.UserRequested);
            }
        }

        /// <summary>
        /// Bottom-row rectangle centred on the slide, textspacing above the bottom edge. With a 720
        /// by 540 slide and a 100 by 30 button it is at x 310, y 540 - 30 - 20 = 490.
        /// </summary>
        private RectangleF GetCenteredRect(IShape button)
        {
            return new RectangleF(CenterX - (button.Width / 2), Slide.Size.Height - button.Height - textspacing, button.Width, button.Height);
        }

        /// <summary>
        /// Left slot of the bottom row. With three buttons it sits one button and one gap left of
        /// the centred one: 360 - 50 - 100 - 10 = 200, ending 10 before the centre button at 310.
        /// With two it ends buttongap left of centre: 360 - 100 - 10 = 250. Gaps come out even only
        /// when neighbouring buttons share a width.
        /// </summary>
        private RectangleF GetLeftRect(IShape button, bool threeShapes)
        {
            if (threeShapes)
            {
                return new RectangleF(CenterX - (button.Width / 2) - button.Width - buttongap, Slide.Size.Height - button.Height - textspacing, button.Width, button.Height);
            }
            return new RectangleF(CenterX - button.Width - buttongap, Slide.Size.Height - button.Height - textspacing, button.Width, button.Height); ;
        }

        /// <summary>
        /// Mirror of GetLeftRect: with three buttons the right slot starts at 360 + 50 + 10 = 420,
        /// with two at 360 + 10 = 370.
        /// </summary>
        private RectangleF GetRightRect(IShape button, bool threeShapes)
        {
            if (threeShapes)
            {
                return new RectangleF(CenterX + (button.Width / 2) + buttongap, Slide.Size.Height - button.Height - textspacing, button.Width, button.Height);
            }
            return new RectangleF(CenterX + buttongap, Slide.Size.Height - button.Height - textspacing, button.Width, button.Height);
        }

        #region Unused option shapes

        /// <summary>
        /// Keeps at most one parked shape per prefix and slot. Any earlier shape with the same key
        /// is dropped first, then the new shape is tagged and added unless the collection already
        /// holds it.
        /// </summary>
        private void AddShapeToUnused(IShape shape, string prefix, ResultSlideBaseType slideType)
        {
            IShape unused = GetUnusedOptionShape(prefix, slideType);
            if (unused != null)
            {
                UnusedOptionShapes.Remove(unused);
            }
            if (!UnusedOptionShapes.Contains(shape))
            {
                AddUnusedOptionProperties(shape, string.Format(OptionPropertiesFormat, prefix, slideType));
                UnusedOptionShapes.Add(shape);
            }
        }

        /// <summary>
        /// Tags the shape with the parking key, storing the current slide size as the value. An
        /// existing entry under the same key is removed and replaced.
        /// </summary>
        private void AddUnusedOptionProperties(IShape shape, string propertyName)
        {
            if (shape.AdditionalProperties[propertyName] != null)
            {
                shape.AdditionalProperties.Remove(propertyName);
            }
            shape.AdditionalProperties.Add(propertyName, Slide.Size);
        }

        /// <summary>
        /// Maps a shape to the option it fills by comparing its Guid with all twenty-one option
        /// Guid fields in turn; the first match sets the prefix and slot. When nothing matches it
        /// returns false, with an empty prefix and the Root slot. Button prefixes are ResultButtons
        /// names, with ReviewSurvey for the survey review button and ReviewQuiz for the layers.
        /// </summary>
        private bool IsOptionShape(IShape shape, out string prefix, out ResultSlideBaseType slideType)
        {
            prefix = string.Empty;
            slideType = ResultSlideBaseType.Root;
            Guid guid = shape.Guid;
            if (guid.Equals(failurePassingScoreLabelGuid))
            {
                prefix = PassingScoreLabelPrefix;
                slideType = ResultSlideBaseType.Failure;
            }
            else
            {
                if (guid.Equals(failurePassingScoreShapeGuid))
                {
                    prefix = PassingScoreShapePrefix;
                    slideType = ResultSlideBaseType.Failure;
                }
                else
                {
                    if (guid.Equals(failurePrintGuid))
                    {
                        prefix = ResultButtons.PrintResults.ToString();
                        slideType = ResultSlideBaseType.Failure;
                    }
                    else
                    {
                        if (guid.Equals(failureRetryGuid))
                        {
                            prefix = ResultButtons.RetryQuiz.ToString();
                            slideType = ResultSlideBaseType.Failure;
                        }
                        else
                        {
                            if (guid.Equals(failureReviewGuid))
                            {
                                prefix = ResultButtons.ReviewQuiz.ToString();
                                slideType = ResultSlideBaseType.Failure;
                            }
                            else
                            {
                                if (guid.Equals(failureUserScoreLabelGuid))
                                {
                                    prefix = UserScoreLabelPrefix;
                                    slideType = ResultSlideBaseType.Failure;
                                }
                                else
                                {
                                    if (guid.Equals(failureUserScoreShapeGuid))
                                    {
                                        prefix = UserScoreShapePrefix;
                                        slideType = ResultSlideBaseType.Failure;
                                    }
                                    else
                                    {
                                        if (guid.Equals(successPassingScoreLabelGuid))
                                        {
                                            prefix = PassingScoreLabelPrefix;
                                            slideType = ResultSlideBaseType.Success;
                                        }
                                        else
                                        {
                                            if (guid.Equals(successPassingScoreShapeGuid))
                                            {
                                                prefix = PassingScoreShapePrefix;
                                                slideType = ResultSlideBaseType.Success;
                                            }
                                            else
                                            {
                                                if (guid.Equals(successPrintGuid))
                                                {
                                                    prefix = ResultButtons.PrintResults.ToString();
                                                    slideType = ResultSlideBaseType.Success;
                                                }
                                                else
                                                {
                                                    if (guid.Equals(successRetryGuid))
                                                    {
                                                        prefix = ResultButtons.RetryQuiz.ToString();
                                                        slideType = ResultSlideBaseType.Success;
                                                    }
                                                    else
                                                    {
                                                        if (guid.Equals(successReviewGuid))
                                                        {
                                                            prefix = ResultButtons.ReviewQuiz.ToString();
                                                            slideType = ResultSlideBaseType.Success;
                                                        }
                                                        else
                                                        {
                                                            if (guid.Equals(successUserScoreLabelGuid))
                                                            {
                                                                prefix = UserScoreLabelPrefix;
                                                                slideType = ResultSlideBaseType.Success;
                                                            }
                                                            else
                                                            {
                                                                if (guid.Equals(successUserScoreShapeGuid))
                                                                {
                                                                    prefix = UserScoreShapePrefix;
                                                                    slideType = ResultSlideBaseType.Success;
                                                                }
                                                                else
                                                                {
                                                                    if (guid.Equals(surveyPassingScoreLabelGuid))
                                                                    {
                                                                        prefix = PassingScoreLabelPrefix;
                                                                        slideType = ResultSlideBaseType.Root;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (guid.Equals(surveyPassingScoreShapeGuid))
                                                                        {
                                                                            prefix = PassingScoreShapePrefix;
                                                                            slideType = ResultSlideBaseType.Root;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (guid.Equals(surveyPrintGuid))
                                                                            {
                                                                                prefix = ResultButtons.PrintResults.ToString();
                                                                                slideType = ResultSlideBaseType.Root;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (guid.Equals(surveyRetryGuid))
                                                                                {
                                                                                    prefix = ResultButtons.RetryQuiz.ToString();
                                                                                    slideType = ResultSlideBaseType.Root;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (guid.Equals(surveyReviewGuid))
                                                                                    {
                                                                                        prefix = ResultButtons.ReviewSurvey.ToString();
                                                                                        slideType = ResultSlideBaseType.Root;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (guid.Equals(surveyUserScoreLabelGuid))
                                                                                        {
                                                                                            prefix = UserScoreLabelPrefix;
                                                                                            slideType = ResultSlideBaseType.Root;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (guid.Equals(surveyUserScoreShapeGuid))
                                                                                            {
                                                                                                prefix = UserScoreShapePrefix;
                                                                                                slideType = ResultSlideBaseType.Root;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return prefix != string.Empty;
        }

        /// <summary>
        /// Puts a parked shape for the key onto the given slide and calls its OnDeserialization
        /// with this interaction. It returns null when nothing is parked. The shape is not taken
        /// out of UnusedOptionShapes here; a later parking under the same key replaces it.
        /// </summary>
        private IShape AddUnusedOptionShape(string prefix, ResultSlideBaseType slideType, ISlideBase slide)
        {
            IShape shape = GetUnusedOptionShape(prefix, slideType);
            if (shape != null)
            {
                slide.Shapes.Add(shape);
                shape.OnDeserialization(this);
            }
            return shape;
        }

        private IShape GetUnusedOptionShape(string prefix, ResultSlideBaseType slideType)
        {
            // A shape counts as parked for the key when its AdditionalProperties entry under that
            // key is non-null. The first such shape is returned.
            string propertyName = string.Format(OptionPropertiesFormat, prefix, slideType);
            foreach (IShape shape in UnusedOptionShapes)
            {
                if (shape.AdditionalProperties[propertyName] != null)
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>
        /// After the base handling, every removed shape that fills an option slot is parked.
        /// Switching the option on again then restores the user's edited shape instead of a default
        /// one.
        /// </summary>
        protected override void OnShapeRemoved(ShapeEventArgs e)
        {
            base.OnShapeRemoved(e);

            foreach (IShape shape in e.Shapes)
            {
                if (IsOptionShape(shape, out string prefix, out ResultSlideBaseType slideType))
                {
                    AddShapeToUnused(shape, prefix, slideType);
                }
            }
        }

        #endregion
        /// <summary>
        /// Gets or sets a value indicating SHOW correct in review mode passed.
        /// </summary>
        public bool ShowCorrectIncorrectInReviewPassed
        {
            get
            {
                // The setting is stored on the quiz, not the interaction, and reads false when no
                // quiz is found. Reading goes through GetQuiz, so it may create a quiz on an owned
                // slide.
                bool value = false;
                QuizmakerQuiz quiz = GetQuizmakerQuiz();
                if (quiz != null)
                {
                    value = quiz.ShowCorrectIncorrectInReviewPassed;
                }
                return value;
            }
            set
            {
                QuizmakerQuiz quiz = GetQuizmakerQuiz();
                // Only an actual change is recorded, with the quiz added to the undo group before
                // it is modified.
                if (quiz != null && quiz.ShowCorrectIncorrectInReviewPassed != value)
                {
                    using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping("Show Correct"))
                    {
                        undoGroup.Add(quiz);
                        quiz.ShowCorrectIncorrectInReviewPassed = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating SHOW correct in review mode failed.
        /// </summary>
        public bool ShowCorrectIncorrectInReviewFailed
        {
            get
            {
                bool value = false;
                QuizmakerQuiz quiz = GetQuizmakerQuiz();
                if (quiz != null)
                {
                    value = quiz.ShowCorrectIncorrectInReviewFailed;
                }
                return value;
            }
            set
            {
                QuizmakerQuiz quiz = GetQuizmakerQuiz();
                if (quiz != null && quiz.ShowCorrectIncorrectInReviewFailed != value)
                {
                    using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping("Show Correct"))
                    {
                        undoGroup.Add(quiz);
                        quiz.ShowCorrectIncorrectInReviewFailed = value;
                    }
                }
            }
        }

        /// <summary>
        /// True when the survey slide or either result layer holds its review (retry) button.
        /// </summary>
        public bool HasReviewTrigger => AllResultSlideBaseTypes.Any(slideType => GetReviewShape(slideType) != null);

        /// <summary>
        /// True when any of the three slots has a retry button.
        /// </summary>
        public bool HasRetryTrigger => AllResultSlideBaseTypes.Any(slideType => GetRetryShape(slideType) != null);

        /// <summary>
        /// The three slots in Root, Success, Failure order, used by HasReviewTrigger and
        /// HasRetryTrigger.
        /// </summary>
        private static readonly ResultSlideBaseType[] AllResultSlideBaseTypes =
            { ResultSlideBaseType.Root, ResultSlideBaseType.Success, ResultSlideBaseType.Failure };

        public bool GetAllowQuizReview(ResultSlideBaseType slideType)
        {
            return GetReviewShape(slideType) != null;
        }

        public void SetAllowQuizReview(ResultSlideBaseType slideType, bool allow)
        {
            // Create and remove run inside a Review undo group. Each also opens its own Result
            // Options group to record the slide's shapes before anything changes.
            if (GetAllowQuizReview(slideType) != allow)
            {
                using (UndoManager.BeginUndoGrouping("Review"))
                {
                    if (allow)
                    {
                        CreateReviewShape(slideType);
                    }
                    else
                    {
                        RemoveReviewShape(slideType);
                    }
                }
            }
        }

        public IShape GetReviewShape(ResultSlideBaseType slideType)
        {
            IShape button = null;
            switch (slideType)
            {
                case ResultSlideBaseType.Root:
                    button = Shapes.GetShape(surveyReviewGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide subslide = SubSlideSuccess;
                    if (subslide != null)
                    {
                        button = subslide.Shapes.GetShape(successReviewGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        button = failure.Shapes.GetShape(failureReviewGuid);
                    }
                    break;
            }
            return button;
        }

        /// <summary>
        /// Records the interaction, the slide's shape collection and every shape except the one
        /// about to be deleted in one Result Options undo group. Callers run it before adding a
        /// button, or before deleting one and moving its neighbours.
        /// </summary>
        private void AddShapesToHistory(ISlideBase slide, IShape shapeToExclude = null)
        {
            using (Zaldaren.Undo.IUndoGroup undoGroup = UndoManager.BeginUndoGrouping("Result Options"))
            {
                undoGroup.Add(this);
                undoGroup.Add(slide.Shapes);
                foreach (var shape in slide.Shapes)
                {
                    if (shape != shapeToExclude)
                    {
                        undoGroup.Add(shape);
                    }
                }
            }

        }

        private void CreateReviewShape(ResultSlideBaseType buttonType)
        {
            // The survey slot uses the ReviewSurvey button type and the layers ReviewQuiz. A
            // missing layer leaves textBox null, so nothing else happens.
            ResultButtons resultButtonType = buttonType == ResultSlideBaseType.Root ? ResultButtons.ReviewSurvey : ResultButtons.ReviewQuiz;
            IResultButtonShape textBox = null;
            if (buttonType == ResultSlideBaseType.Root)
            {
                AddShapesToHistory(Slide);
                textBox = CreateResultButton(Slide, resultButtonType, buttonType);
                surveyReviewGuid = textBox.Guid;
            }
            else if (buttonType == ResultSlideBaseType.Success)
            {
                ISubSlide subslide = SubSlideSuccess;
                if (subslide != null)
                {
                    AddShapesToHistory(subslide);
                    textBox = CreateResultButton(subslide, resultButtonType, buttonType);
                    successReviewGuid = textBox.Guid;
                }
            }
            else if (buttonType == ResultSlideBaseType.Failure)
            {
                ISubSlide subslide = SubSlideFailure;
                if (subslide != null)
                {
                    AddShapesToHistory(subslide);
                    textBox = CreateResultButton(subslide, resultButtonType, buttonType);
                    failureReviewGuid = textBox.Guid;
                }
            }
            // A button the user has placed is left where it is and gets no review trigger here.
            // Only neighbours still at automatic positions take part in the reflow.
            if (textBox != null && !textBox.UserDefinedLocation)
            {
                bool movePrint = ShouldMovePrint(buttonType);
                bool moveRetry = ShouldMoveRetry(buttonType);
                RectangleF location = GetCenteredRect(textBox);

                // The final row order is review, print, retry from left to right. Here print goes
                // to the centre, retry to the right and the new review button to the left.
                if (movePrint && moveRetry)
                {
                    // 3 buttons
                    IShape current = GetPrintShape(buttonType);
                    current.Location = GetCenteredRect(current);
                    current = GetRetryShape(buttonType);
                    current.Location = GetRightRect(current, true);
                    location = GetLeftRect(textBox, true);
                }
                else if (movePrint)
                {
                    // 2 buttons - print moving
                    IShape current = GetPrintShape(buttonType);
                    // With only print present, print moves to the right of centre and review takes
                    // the left.
                    current.Location = GetRightRect(current, false);
                    location = GetLeftRect(textBox, false);
                }
                else if (moveRetry)
                {
                    // 2 buttons - retry moving
                    IShape current = GetRetryShape(buttonType);
                    // With only retry present, retry moves to the right of centre and review takes
                    // the left.
                    current.Location = GetRightRect(current, false);
                    location = GetLeftRect(textBox, false);
                }
                textBox.Location = location;
                // The button is marked as auto-placed, so later reflows may move it.
                textBox.UserDefinedLocation = false;
                // The click trigger is named from the button's current plain text and uses a
                // review action on OnClick.
                ITriggerBase trigger = TriggerBaseCreator.Create(textBox.PlainText, TriggerType.Click, (data) =>
                {
                    data.Action = Zaldaren.Design.Triggers.Action.ReviewQuizSL;
                    data.OnStringEvent = "OnClick";
                });
                if (trigger.Data.CustomActionData.IsEmpty)
                {
                    // Default to reviewing the quiz of this slide
                    trigger.Data.CustomActionData = Zaldaren.Design.Triggers.CustomActionDataCreator.Create(
                        Slide.Guid, "ReviewQuizSL");
                }
                // The trigger is attached to the review button itself, not to the slide.
                textBox.Triggers.Add(trigger);
            }
        }

        /// <summary>
        /// After the delete, auto-placed print and retry buttons close the gap. If both remain they
        /// become a pair with print left and retry right; a single remaining one moves to the
        /// centre.
        /// </summary>
        private void RemoveReviewShape(ResultSlideBaseType buttonType)
        {
            IShape button = GetReviewShape(buttonType);
            if (button != null)
            {
                AddShapesToHistory(button.Slide, button);
                button.Delete(DeleteReason.UserRequested);
                // Make sure we move now
                if (ShouldMovePrint(buttonType) && ShouldMoveRetry(buttonType))
                {
                    // 2 remain
                    IShape current = GetPrintShape(buttonType);
                    current.Location = GetLeftRect(current, false);
                    current = GetRetryShape(buttonType);
                    current.Location = GetRightRect(current, false);
                }
                else
                {
                    if (ShouldMovePrint(buttonType))
                    {
                        // print moves into center
                        IShape current = GetPrintShape(buttonType);
                        current.Location = GetCenteredRect(current);
                    }
                    else
                    {
                        if (ShouldMoveRetry(buttonType))
                        {
                            // retry moves into center
                            IShape current = GetRetryShape(buttonType);
                            current.Location = GetCenteredRect(current);
                        }
                    }
                }
            }
        }

        public bool GetAllowPrint(ResultSlideBaseType slideType)
        {
            return GetPrintShape(slideType) != null;
        }

        public void SetAllowPrint(ResultSlideBaseType slideType, bool allow)
        {
            if (GetAllowPrint(slideType) != allow)
            {
                using (UndoManager.BeginUndoGrouping("Print"))
                {
                    if (allow)
                    {
                        CreatePrintShape(slideType);
                    }
                    else
                    {
                        RemovePrintShape(slideType);
                    }
                }
            }
        }

        /// <summary>
        /// First IPrintQuizResultsTrigger on the slot's print button, or null when the button or
        /// such a trigger is missing.
        /// </summary>
        private IPrintQuizResultsTrigger GetPrintTrigger(ResultSlideBaseType buttonType)
        {
            IShape printShape = GetPrintShape(buttonType);
            if (printShape == null)
            {
                return null;
            }
            foreach (ITriggerBase trigger in printShape.Triggers)
            {
                if (trigger is IPrintQuizResultsTrigger)
                {
                    return trigger as IPrintQuizResultsTrigger;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the slot whose print button owns the given trigger, matching by Guid and checking
        /// Success, Failure, then Root. Returns null when none matches.
        /// </summary>
        public ResultSlideBaseType? GetPrintTriggerParentResultSlideType(IPrintQuizResultsTrigger trigger)
        {
            IPrintQuizResultsTrigger printSuccess = GetPrintTrigger(ResultSlideBaseType.Success);
            if (printSuccess != null && printSuccess.Guid == trigger.Guid)
            {
                return ResultSlideBaseType.Success;
            }
            IPrintQuizResultsTrigger printFailure = GetPrintTrigger(ResultSlideBaseType.Failure);
            if (printFailure != null && printFailure.Guid == trigger.Guid)
            {
                return ResultSlideBaseType.Failure;
            }
            IPrintQuizResultsTrigger printRoot = GetPrintTrigger(ResultSlideBaseType.Root);
            if (printRoot != null && printRoot.Guid == trigger.Guid)
            {
                return ResultSlideBaseType.Root;
            }
            return null;
        }

        /// <summary>
        /// Defaults to true when there is no print trigger; otherwise it reads the trigger's
        /// BoolData flag.
        /// </summary>
        public bool GetPromptForNameBeforePrint(ResultSlideBaseType slideType)
        {
            IPrintQuizResultsTrigger trigger = GetPrintTrigger(slideType);
            return trigger == null || trigger.Data.CustomActionData.BoolData;
        }

        /// <summary>
        /// Changes and records the trigger only when the flag differs. Without a print trigger the
        /// call changes nothing, though an empty Prompt undo group is still opened.
        /// </summary>
        public void SetPromptForNameBeforePrint(ResultSlideBaseType slideType, bool prompt)
        {
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping("Prompt"))
            {
                IPrintQuizResultsTrigger trigger = GetPrintTrigger(slideType);
                if (trigger != null)
                {
                    if (trigger.Data.CustomActionData.BoolData != prompt)
                    {
                        undoGroup.Add(trigger);
                        trigger.Data.CustomActionData.BoolData = prompt;
                    }
                }
            }
        }

        public IShape GetPrintShape(ResultSlideBaseType buttonType)
        {
            IShape button = null;
            switch (buttonType)
            {
                case ResultSlideBaseType.Root:
                    button = Shapes.GetShape(surveyPrintGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide subslide = SubSlideSuccess;
                    if (subslide != null)
                    {
                        button = subslide.Shapes.GetShape(successPrintGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        button = failure.Shapes.GetShape(failurePrintGuid);
                    }
                    break;
            }
            return button;
        }

        /// <summary>
        /// Print takes the centre of a three-button row. With only review present it goes to the
        /// right of review, and with only retry present to the left of retry, keeping the review,
        /// print, retry order.
        /// </summary>
        private void CreatePrintShape(ResultSlideBaseType buttonType)
        {
            IResultButtonShape textBox = null;
            if (buttonType == ResultSlideBaseType.Root)
            {
                AddShapesToHistory(Slide);
                textBox = CreateResultButton(Slide, ResultButtons.PrintResults, buttonType);
                surveyPrintGuid = textBox.Guid;
            }
            else if (buttonType == ResultSlideBaseType.Success)
            {
                ISubSlide subslide = SubSlideSuccess;
                if (subslide != null)
                {
                    AddShapesToHistory(subslide);
                    textBox = CreateResultButton(subslide, ResultButtons.PrintResults, buttonType);
                    successPrintGuid = textBox.Guid;
                }
            }
            else if (buttonType == ResultSlideBaseType.Failure)
            {
                ISubSlide subslide = SubSlideFailure;
                if (subslide != null)
                {
                    AddShapesToHistory(subslide);
                    textBox = CreateResultButton(subslide, ResultButtons.PrintResults, buttonType);
                    failurePrintGuid = textBox.Guid;
                }
            }
            if (textBox != null)
            {
                if (!textBox.UserDefinedLocation)
                {
                    bool moveReview = ShouldMoveReview(buttonType);
                    bool moveRetry = ShouldMoveRetry(buttonType);
                    RectangleF location = GetCenteredRect(textBox);

                    if (moveReview && moveRetry)
                    {
                        // 3 buttons
                        IShape current = GetReviewShape(buttonType);
                        current.Location = GetLeftRect(current, true);
                        current = GetRetryShape(buttonType);
                        current.Location = GetRightRect(current, true);
                        // The three-button case recomputes the same centred rectangle already used
                        // as the default.
                        location = GetCenteredRect(textBox);
                    }
                    else if (moveReview)
                    {
                        // 2 buttons - review moving
                        IShape current = GetReviewShape(buttonType);
                        current.Location = GetLeftRect(current, false);
                        location = GetRightRect(textBox, false);
                    }
                    else if (moveRetry)
                    {
                        // 2 buttons - retry moving
                        IShape current = GetRetryShape(buttonType);
                        current.Location = GetRightRect(current, false);
                        location = GetLeftRect(textBox, false);
                    }
                    textBox.Location = location;
                    textBox.UserDefinedLocation = false;
                    // The print trigger is added only while the button is auto-placed, and it
                    // takes the main slide's Guid even when the button is on a layer. The prompt
                    // is then switched on, which SetPromptForNameBeforePrint records in its own
                    // undo group.
                    textBox.Triggers.Add(new ElbeLia.Triggers.PrintQuizResultsTrigger(Slide.Guid));
                    SetPromptForNameBeforePrint(buttonType, true);
                }
            }
        }

        /// <summary>
        /// Review and retry close up around the removed print button. If both remain, review goes
        /// left and retry right of centre; a single remaining one is centred.
        /// </summary>
        private void RemovePrintShape(ResultSlideBaseType buttonType)
        {
            IShape button = GetPrintShape(buttonType);
            if (button != null)
            {
                AddShapesToHistory(button.Slide, button);
                button.Delete(DeleteReason.UserRequested);
                if (ShouldMoveReview(buttonType) && ShouldMoveRetry(buttonType))
                {
                    // 2 remain
                    IShape current = GetReviewShape(buttonType);
                    current.Location = GetLeftRect(current, false);
                    current = GetRetryShape(buttonType);
                    current.Location = GetRightRect(current, false);
                }
                else
                {
                    if (ShouldMoveReview(buttonType))
                    {
                        // review moves into center
                        IShape current = GetReviewShape(buttonType);
                        current.Location = GetCenteredRect(current);
                    }
                    else
                    {
                        if (ShouldMoveRetry(buttonType))
                        {
                            // retry moves into center
                            IShape current = GetRetryShape(buttonType);
                            current.Location = GetCenteredRect(current);
                        }
                    }
                }
            }
        }

        public bool GetAllowRetry(ResultSlideBaseType slideType)
        {
            return GetRetryShape(slideType) != null;
        }

        public void SetAllowRetry(ResultSlideBaseType slideType, bool allow)
        {
            if (GetAllowRetry(slideType) != allow)
            {
                using (UndoManager.BeginUndoGrouping("Retry"))
                {
                    if (allow)
                    {
                        CreateRetryShape(slideType);
                    }
                    else
                    {
                        RemoveRetryShape(slideType);
                    }
                }
            }
        }

        public IShape GetRetryShape(ResultSlideBaseType buttonType)
        {
            IShape button = null;
            switch (buttonType)
            {
                case ResultSlideBaseType.Root:
                    button = Shapes.GetShape(surveyRetryGuid);
                    break;
                case ResultSlideBaseType.Success:
                    ISubSlide success = SubSlideSuccess;
                    if (success != null)
                    {
                        button = success.Shapes.GetShape(successRetryGuid);
                    }
                    break;
                case ResultSlideBaseType.Failure:
                    ISubSlide failure = SubSlideFailure;
                    if (failure != null)
                    {
                        button = failure.Shapes.GetShape(failureRetryGuid);
                    }
                    break;
            }
            return button;
        }

        /// <summary>
        /// Retry takes the rightmost position. Unlike the review and print creators, this one also
        /// marks each button it moves as not user-placed.
        /// </summary>
        private void CreateRetryShape(ResultSlideBaseType buttonType)
        {
            IResultButtonShape textBox = null;
            if (buttonType == ResultSlideBaseType.Root)
            {
                AddShapesToHistory(Slide);
                textBox = CreateResultButton(Slide, ResultButtons.RetryQuiz, buttonType);
                surveyRetryGuid = textBox.Guid;
            }
            else if (buttonType == ResultSlideBaseType.Success)
            {
                ISubSlide subslide = SubSlideSuccess;
                if (subslide != null)
                {
                    AddShapesToHistory(subslide);
                    textBox = CreateResultButton(subslide, ResultButtons.RetryQuiz, buttonType);
                    successRetryGuid = textBox.Guid;
                }
            }
            else if (buttonType == ResultSlideBaseType.Failure)
            {
                ISubSlide subslide = SubSlideFailure;
                if (subslide != null)
                {
                    AddShapesToHistory(subslide);
                    textBox = CreateResultButton(subslide, ResultButtons.RetryQuiz, buttonType);
                    failureRetryGuid = textBox.Guid;
                }
            }
            if (textBox != null)
            {
                if (!textBox.UserDefinedLocation)
                {
                    bool movePrint = ShouldMovePrint(buttonType);
                    bool moveReview = ShouldMoveReview(buttonType);
                    RectangleF location = GetCenteredRect(textBox);

                    if (movePrint && moveReview)
                    {
                        // 3 buttons
                        IShape currentShape = GetReviewShape(buttonType);
                        currentShape.Location = GetLeftRect(currentShape, true);
                        currentShape.UserDefinedLocation = false;
                        currentShape = GetPrintShape(buttonType);
                        currentShape.Location = GetCenteredRect(currentShape);
                        currentShape.UserDefinedLocation = false;
                        location = GetRightRect(textBox, true);
                    }
                    else
                    {
                        if (movePrint)
                        {
                            // 2 buttons - print moving
                            IShape currentShape = GetPrintShape(buttonType);
                            currentShape.Location = GetLeftRect(currentShape, false);
                            currentShape.UserDefinedLocation = false;
                            location = GetRightRect(textBox, false);
                        }
                        else
                        {
                            if (moveReview)
                            {
                                // 2 buttons - review moving
                                IShape currentShape = GetReviewShape(buttonType);
                                currentShape.Location = GetLeftRect(currentShape, false);
                                currentShape.UserDefinedLocation = false;
                                location = GetRightRect(textBox, false);
                            }
                        }
                    }
                    textBox.Location = location;
                    textBox.UserDefinedLocation = false;
                    // The reset trigger acts on this slide. Its CustomActionData Guid is set to
                    // Slide.Guid even when the data was not empty, and it fires on OnClick.
                    ITriggerBase trigger = TriggerBaseCreator.Create(Resx.ResultSlideResetTriggerName, TriggerType.Click, null);
                    trigger.Data.Action = Zaldaren.Design.Triggers.Action.ResetQuizSL;

                    if (trigger.Data.CustomActionData.IsEmpty)
                    {
                        // Default to this slides guid
                        trigger.Data.CustomActionData = Zaldaren.Design.Triggers.CustomActionDataCreator.Create(
                            Slide.Guid, "ResetQuizSL");
                    }
                    trigger.Data.CustomActionData.Guid = Slide.Guid;
                    trigger.Data.OnStringEvent = "OnClick";
                    textBox.Triggers.Add(trigger);

                    if (GetQuiz() != null)
                    {
                        // If a quiz exists on this slide, default to first question
                        trigger = TriggerBaseCreator.Create(Resx.ResultSlideGotoFirstTriggerName, TriggerType.Click,
                            (data) =>
                            {
                                data.Action = Zaldaren.Design.Triggers.Action.jumpToScene;
                                data.ActionSubType = ActionSubType.Specific;
                                data.OnStringEvent = "OnClick";
                            });
                        textBox.Triggers.Add(trigger);
                        // The jump targets the project's primary scene. With no primary scene the
                        // trigger is kept without a target Guid.
                        var scene = Project.Primary;
                        if (scene != null)
                        {
                            trigger.Data.JumpToSceneGuid = scene.Guid;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Print and review close up after the retry button is deleted. With both present, review
        /// goes left and print right; a single remaining one is centred.
        /// </summary>
        private void RemoveRetryShape(ResultSlideBaseType buttonType)
        {
            IShape button = GetRetryShape(buttonType);
            if (button != null)
            {
                AddShapesToHistory(button.Slide, button);
                button.Delete(DeleteReason.UserRequested);
                // Make sure we move now
                if (ShouldMovePrint(buttonType) && ShouldMoveReview(buttonType))
                {
                    // 2 remain
                    IShape current = GetPrintShape(buttonType);
                    current.Location = GetRightRect(current, false);
                    current = GetReviewShape(buttonType);
                    current.Location = GetLeftRect(current, false);
                    return;
                }
                else
                {
                    if (ShouldMovePrint(buttonType))
                    {
                        // print moves into center
                        IShape current = GetPrintShape(buttonType);
                        current.Location = GetCenteredRect(current);
                        return;
                    }
                    else
                    {
                        if (ShouldMoveReview(buttonType))
                        {
                            // review moves into center
                            IShape current = GetReviewShape(buttonType);
                            current.Location = GetCenteredRect(current);                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The finish settings record undo history and mark the interaction dirty only when the
        /// value changes; setting the same value does nothing.
        /// </summary>
        public ResultFinishAction FinishActionSuccess
        {
            get
            {
                return finishActionSuccess;
            }
            set
            {
                if (finishActionSuccess != value)
                {
                    AddHistory("Finish Action");
                    finishActionSuccess = value;
                    MakeDirty();
                }
            }
        }

        public ResultFinishAction FinishActionFailure
        {
            get
            {
                return finishActionFailure;
            }
            set
            {
                if (finishActionFailure != value)
                {
                    AddHistory("Finish Action");
                    finishActionFailure = value;
                    MakeDirty();
                }
            }
        }

        public string ResultFinishUrlSuccess
        {
            get
            {
                return resultFinishUrlSuccess;
            }
            set
            {
                // URLs are stored as given, with no format check. The publish step decides which
                // URL is used.
                if (resultFinishUrlSuccess != value)
                {
                    AddHistory("Finish URL");
                    resultFinishUrlSuccess = value;
                    MakeDirty();
                }
            }
        }

        public string ResultFinishUrlFailure
        {
            get
            {
                return resultFinishUrlFailure;
            }
            set
            {
                if (resultFinishUrlFailure != value)
                {
                    AddHistory("Finish URL");
                    resultFinishUrlFailure = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Create a result button
        /// </summary>
        private IResultButtonShape CreateResultButton(ISlideBase slide, ResultButtons resultButtonType, ResultSlideBaseType slideType)
        {
            // A parked button of the same type and slot is reused as it is, and the size and
            // colour matching below is skipped.
            IResultButtonShape button = AddUnusedOptionShape(resultButtonType.ToString(), slideType, slide) as IResultButtonShape;
            if (button != null)
            {
                return button;
            }
            // New buttons are created through the factory and initialised with the target slide
            // and button type.
            button = ShapeFactory.Create<ResultButtonShape>(shape =>
            {
                shape.Initialize(slide, resultButtonType);
            });
            // Styling follows the first result button found on the slide, and only that one is
            // examined. Its text's foreground colour becomes the new button's default colour when
            // the two differ and it is another button. Its size is then copied; if it is the new
            // button itself, the size is unchanged.
            foreach (var button2 in slide.Shapes)
            {
                if (button2 is IResultButtonShape)
                {
                    using (TextEditor editor = new TextEditor(
                           button2 as Zaldaren.Model.Text.ITextBaseFormat))
                    {
                        editor.LoadRtfOrState(button2.Text, null, null);
                        editor.Control.SelectAll();
                        var color = editor.Control.Document.Selection.Font.ForeColor;
                        if (color.HasValue)
                        {
                            // The new button's default colour is resolved against its theme
                            // colours and colour scheme, so the two colours can be compared as
                            // TextColor values.
                            var defaultColor = (TextColor) button.DefaultForeColor.ToColor(
                                       button.ThemeColors,
                                       button.ColorScheme);
                            if (defaultColor != color.Value &&
                                button2 != button)
                            {
                                button.Appearance.DefaultForeColor = color.Value;
                            }
                        }
                    }
                    button.Size = button2.Size;
                    break;
                }
            }
            return button;
        }

        /// <summary>
        /// Root maps to the main slide and Success and Failure to their layers, which may be null.
        /// Any other value falls back to the main slide.
        /// </summary>
        private ISlideBase GetSlideForType(ResultSlideBaseType slideType)
        {
            ISlideBase slide = Slide;
            if (slideType == ResultSlideBaseType.Success)
            {
                slide = SubSlideSuccess;
            }
            else if (slideType == ResultSlideBaseType.Failure)
            {
                slide = SubSlideFailure;
            }
            return slide;
        }

        /// <summary>
        /// A button takes part in reflow only when it exists and has not been placed by the user.
        /// The review and retry checks below follow the same rule.
        /// </summary>
        private bool ShouldMovePrint(ResultSlideBaseType buttonType)
        {
            IShape printShape = GetPrintShape(buttonType);
            return printShape != null && !printShape.UserDefinedLocation;
        }

        private bool ShouldMoveReview(ResultSlideBaseType buttonType)
        {
            IShape reviewShape = GetReviewShape(buttonType);
            return reviewShape != null && !reviewShape.UserDefinedLocation;
        }

        private bool ShouldMoveRetry(ResultSlideBaseType buttonType)
        {
            IShape retryShape = GetRetryShape(buttonType);
            return retryShape != null && !retryShape.UserDefinedLocation;
        }

        protected override bool ShouldLinkToNextSlide => false;

        /// <summary>
        /// Returns no interaction object of its own; instead it adds actions to the slide's player
        /// events. These are quiz evaluation and timer handling on entry, an attempts variable when
        /// retries are limited, and the finish behaviour.
        /// </summary>
        public override bwInteraction GetInteractionObject(IPlayerService service, bwSlide slide, bwStageObject stageObj)
        {
            IQuiz myquiz = GetQuiz();
            bwEvent eventObject;
            if (myquiz != null)
            {
                bwEvent transEvent = slide.FindEvent(typeof(bwEvtTransitionIn), true);

                // A quiz with branching evaluates itself on entry, through the EvaluateQuiz action
                // group under the quiz's unique key.
                if (myquiz.HasBranching)
                {
                    bwActExeActionGroup actExeAction = new bwActExeActionGroup(Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(
                            "_player", myquiz.UniqueKey,
                            "EvaluateQuiz"));
                    transEvent.AddAction(actExeAction);
                }

                // Timed quiz: on entry the timer-stopped variable is set to true and the timer is
                // paused; on leaving the slide the timer is hidden.
                if (myquiz.Timed)
                {
                    string timerstoppedvarpath = Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", myquiz.TimerStoppedVariable);
                    // Stop the timer
                    bwActAdjustVar adjuststatAction = new bwActAdjustVar(timerstoppedvarpath, eVarOperator.assign, eValueType.boolean, "true");
                    transEvent.AddAction(adjuststatAction);

                    string timerPath = Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath("_player", myquiz.TimerName);

                    bwActPauseTimer timerAct = new bwActPauseTimer(timerPath);

                    transEvent.AddAction(timerAct);

                    // Hide the timer when leaving the slide
                    bwEvent transoutevt = slide.FindEvent(typeof(bwEvtTransitionOut), true);
                    bwActHideTimer hideTimerAct = new bwActHideTimer(timerPath);
                    transoutevt.AddAction(hideTimerAct);
                }

                // The attempts counter starts at 0 and is only declared when some slot has a retry
                // button and attempts are limited. OnSlideBaseWrite applies the same test before
                // wiring the counter into the buttons.
                if (GetAllowRetry(ResultSlideBaseType.Success) || 
                    GetAllowRetry(ResultSlideBaseType.Failure) || 
                    GetAllowRetry(ResultSlideBaseType.Root))
                {
                    if (quizAttempts != InteractionAttempts.Unlimited)
                    {
                        service.Content.AddVariable(RetryAttemptsVar, eVarType.num, "0", true);
                    }
                }
            }
            //create finish
            eventObject = Zaldaren.Design.Triggers.TriggerPublish.FindEventOfType(slide.Events, typeof(bwEvtFinishSlide), true);
           
            // A debug trace is the first action added to the finish event in every case.
            bwActDebugTrace myTrace = new bwActDebugTrace("Finish!");
           
            eventObject.AddAction(myTrace);

            //Previewing. exit the preview window
            if ((service as IPlayerServiceState).Previewing)
            {
                // In preview the finish event only asks the preview window to close, and the
                // configured finish actions are not published. The service must implement
                // IPlayerServiceState, since the result of the as-cast is used directly.
                bwActNotifyPreview act = new bwActNotifyPreview("PREVIEW_CLOSE_WND", "PREVIEW_CLOSE_WND");
                eventObject.AddAction(act);
            }
            else
            {
                // In a graded quiz the finish action depends on whether the quiz was passed. The passed
                // flag is read two levels up from this slide's scope, and a missing LMS result
                // quiz means no finish action is added.
                if (Story.QuizManager.QuizType == QuizType.Graded)
                {
                    // Uses the LMS result quiz from the QuizManager, which need not be the quiz
                    // linked by quizguid. The graded test also reads QuizManager.QuizType rather
                    // than this slide's own type.
                    QuizmakerQuiz myQuiz = this.GetQmQuiz();
                    if (myQuiz != null)
                    {
                        // The path is built from _parent, _parent, the quiz's unique key and
                        // Passed, so the comparison reads that quiz's Passed variable two scopes
                        // above the slide.
                        string passpath = Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(
                            "_parent", "_parent", myQuiz.UniqueKey, "Passed");
                        // Passed equal to true takes the success action and anything else takes
                        // the failure action. Each action defaults to closing the player unless
                        // its setting is OpenUrl.
                        bwActIfThen myif = new bwActIfThen(new bwCompare(eCompareOp.eq, passpath, eValueType.var, "true", eValueType.boolean));
                        // Each branch starts as closing the player and is switched to opening the
                        // matching URL in the same window only when its action is OpenUrl.
                        bwAction actionThen = new bwActClosePlayer();
                        if (FinishActionSuccess == ResultFinishAction.OpenUrl)
                        {
                            actionThen = new bwActOpenUrl(ResultFinishUrlSuccess, "_self");
                        }
                        bwAction actionElse = new bwActClosePlayer();
                        if (FinishActionFailure == ResultFinishAction.OpenUrl)
                        {
                            actionElse = new bwActOpenUrl(ResultFinishUrlFailure, "_self");
                        }
                        myif.AddThenAction(actionThen);
                        myif.AddElseAction(actionElse);
                        eventObject.AddAction(myif);
                    }
                }
                else
                {
                    // Outside a graded quiz only the success finish settings are used. Any value other
                    // than CloseWindow opens the success URL in the same window.
                    if (FinishActionSuccess == ResultFinishAction.CloseWindow)
                    {
                        // Outside a graded quiz, CloseWindow closes the player and every other
                        // value opens ResultFinishUrlSuccess.
                        bwActClosePlayer act = new bwActClosePlayer();
                        eventObject.AddAction(act);
                    }
                    else
                    {
                        bwActOpenUrl act = new bwActOpenUrl(ResultFinishUrlSuccess, "_self");
                        eventObject.AddAction(act);
                    }
                }
            }

            // Always null; everything published here was attached to existing slide events.
            return null;
        }

        /// <summary>
        /// Player variable name made from this interaction's unique key followed by _attempts.
        /// </summary>
        private string RetryAttemptsVar => UniqueKey + "_attempts";

        /// <summary>
        /// When retries are limited, each retry button gets two changes. Its mouse-release event
        /// first adds 1 to the attempts counter, and the timeline action that shows it is wrapped
        /// in an if, so it appears only while the counter is at most the limit. If quizAttempts
        /// converts to 2, the button shows at counts 0, 1 and 2 and stays hidden from 3 on.
        /// </summary>
        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);
            if (GetAllowRetry(ResultSlideBaseType.Success) ||
                GetAllowRetry(ResultSlideBaseType.Failure) ||
                GetAllowRetry(ResultSlideBaseType.Root))
            {
                if (quizAttempts != InteractionAttempts.Unlimited)
                {
                    List<IShape> resultButtons = GetResultButtons();
                    foreach (IShape resultButton in resultButtons)
                    {
                        bwStageObject btn = slideBase.FindObject(resultButton.UniqueKey);
                        if (btn != null)
                        {
                            bwEvent mouserelease = btn.FindEvent(typeof(bwEvtRelease), true);
                            if (mouserelease != null)
                            {
                                bwActAdjustVar ov = new bwActAdjustVar(Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(
                                "_player", RetryAttemptsVar), eVarOperator.add, eValueType.str, "1");
                                // Inserted at index 0, so the count goes up before the button's
                                // other release actions run.
                                mouserelease.InsertAction(0, ov);
                            }
                        }
                        // Only layers of the published slide are searched for the button's slide.
                        // When none matches, the show action is left ungated.
                        bwSlideBase myslide = GetBwSlideFromSlide(resultButton.Slide, slideBase);
                        if (myslide != null)
                        {
                            bwEvent actionEvent;
                            bwActShow showAct = GetShowActionForButton(resultButton, myslide, out actionEvent);
                            if (showAct != null)
                            {
                                // The enum's integer value is the limit written into the
                                // comparison.
                                string valStr = ((int)quizAttempts).ToString();
                                string varPath = Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(
                                "_player", RetryAttemptsVar);
                                bwActIfThen ifthen = new bwActIfThen(new bwCompare(
                                    eCompareOp.lte, varPath, eValueType.num,
                                    valStr, eValueType.str));
                                ifthen.AddThenAction(showAct);
                                // The show action is moved, not copied: it is removed from the
                                // timeline event and re-added inside the if.
                                actionEvent.Actions.Actions.Remove(showAct);
                                actionEvent.AddAction(ifthen);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retry buttons only: both layers for Graded and the main slide otherwise, skipping any
        /// that are missing.
        /// </summary>
        private List<IShape> GetResultButtons()
        {
            var buttons = new List<IShape>();
            if (ResultSlideType == ResultSlideType.Graded)
            {
                IShape retryshape = GetRetryShape(ResultSlideBaseType.Success);
                if (retryshape != null)
                {
                    buttons.Add(retryshape);
                }
                retryshape = GetRetryShape(ResultSlideBaseType.Failure);
                if (retryshape != null)
                {
                    buttons.Add(retryshape);
                }
            }
            else
            {
                IShape retryshape = GetRetryShape(ResultSlideBaseType.Root);
                if (retryshape != null)
                {
                    buttons.Add(retryshape);
                }
            }
            return buttons;
        }

        /// <summary>
        /// rootSlide must be a bwSlide. A layer matches when its Id equals the design slide's
        /// UniqueKey; null is returned when none does.
        /// </summary>
        private bwSlideBase GetBwSlideFromSlide(ISlideBase slide, bwSlideBase rootSlide)
        {
            foreach (var bsub in (rootSlide as bwSlide).SlideLayers)
            {
                if (bsub.Id == slide.UniqueKey)
                {
                    return bsub;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every timeline event for the first show action whose object reference is the
        /// button's unique key, and returns its event through actionEvent. Both are null when
        /// nothing matches.
        /// </summary>
        private bwActShow GetShowActionForButton(IShape button, bwSlideBase slide, out bwEvent actionEvent)
        {
            foreach (bwEvtTimeline timeline in slide.Timeline.Events)
            {
                foreach (bwAction act in timeline.Actions.Actions)
                {
                    bwActShow showact = act as bwActShow;
                    if (showact != null && showact.ObjectRef != null && showact.ObjectRef.Value == button.UniqueKey)
                    {
                        actionEvent = timeline;
                        return showact;
                    }
                }
            }
            actionEvent = null;
            return null;
        }

        private ElbeLia.Story Story => Project as ElbeLia.Story;

        /// <summary>
        /// After the base update, the variable change is passed on to the linked quiz, found
        /// through GetAllQuizzes, if there is one.
        /// </summary>
        public override void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
            base.UpdateVariable(oldVariable, newVariable);
            // Chck if it is quiz
            QuizmakerQuiz myQuiz = GetQuizFromAllQuizzes();
            if (myQuiz != null)
            {
                myQuiz.UpdateVariable(oldVariable, newVariable);
            }
        }

        /// <summary>
        /// Iterates every defined ResultSlideBaseType value and keeps the value boxes that are
        /// found. UpdateGuids uses the result to rename variables after a quiz copy.
        /// </summary>
        public List<IShape> GetAllUserScoreShapes()
        {
            var shapes = new List<IShape>();
            foreach (ResultSlideBaseType type in System.Enum.GetValues(typeof(ResultSlideBaseType)))
            {
                IShape shape = GetUserScoreShape(type);
                if (shape != null)
                {
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        public List<IShape> GetAllPassingScoreShapes()
        {
            var shapes = new List<IShape>();
            foreach (ResultSlideBaseType type in System.Enum.GetValues(typeof(ResultSlideBaseType)))
            {
                IShape shape = GetPassingScoreShape(type);
                if (shape != null)
                {
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        /// <summary>
        /// Keeps the option, layer and trigger Guid fields in step with Guid changes reported for
        /// shapes, layers and triggers. The survey and success retry checks stand alone; from
        /// failureRetryGuid on the checks form one else-chain, so at most one of those fields takes
        /// the new Guid per call.
        /// </summary>
        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            base.UpdateGuids(e);
            //shapes, subslides and triggers
            if (e.OldGuid == surveyRetryGuid)
            {
                surveyRetryGuid = e.NewGuid;
            }
            if (e.OldGuid == successRetryGuid)
            {
                successRetryGuid = e.NewGuid;
            }
            if (e.OldGuid == failureRetryGuid)
            {
                failureRetryGuid = e.NewGuid;
            }
            else
            {
                if (e.OldGuid == surveyReviewGuid)
                {
                    surveyReviewGuid = e.NewGuid;
                }
                else
                {
                    if (e.OldGuid == failureReviewGuid)
                    {
                        failureReviewGuid = e.NewGuid;
                    }
                    else
                    {
                        if (e.OldGuid == successReviewGuid)
                        {
                            successReviewGuid = e.NewGuid;
                        }
                        else
                        {
                            if (e.OldGuid == surveyPrintGuid)
                            {
                                surveyPrintGuid = e.NewGuid;
                            }
                            else
                            {
                                if (e.OldGuid == failurePrintGuid)
                                {
                                    failurePrintGuid = e.NewGuid;
                                }
                                else
                                {
                                    if (e.OldGuid == successPrintGuid)
                                    {
                                        successPrintGuid = e.NewGuid;
                                    }
                                    else
                                    {
                                        if (e.OldGuid == surveyUserScoreLabelGuid)
                                        {
                                            surveyUserScoreLabelGuid = e.NewGuid;
                                        }
                                        else
                                        {
                                            if (e.OldGuid == successUserScoreLabelGuid)
                                            {
                                                successUserScoreLabelGuid = e.NewGuid;
                                            }
                                            else
                                            {
                                                if (e.OldGuid == failureUserScoreLabelGuid)
                                                {
                                                    failureUserScoreLabelGuid = e.NewGuid;
                                                }
                                                else
                                                {
                                                    if (e.OldGuid == surveyUserScoreShapeGuid)
                                                    {
                                                        surveyUserScoreShapeGuid = e.NewGuid;
                                                    }
                                                    else
                                                    {
                                                        if (e.OldGuid == successUserScoreShapeGuid)
                                                        {
                                                            successUserScoreShapeGuid = e.NewGuid;
                                                        }
                                                        else
                                                        {
                                                            if (e.OldGuid == failureUserScoreShapeGuid)
                                                            {
                                                                failureUserScoreShapeGuid = e.NewGuid;
                                                            }
                                                            else
                                                            {
                                                                if (e.OldGuid == surveyPassingScoreShapeGuid)
                                                                {
                                                                    surveyPassingScoreShapeGuid = e.NewGuid;
                                                                }
                                                                else
                                                                {
                                                                    if (e.OldGuid == successPassingScoreShapeGuid)
                                                                    {
                                                                        successPassingScoreShapeGuid = e.NewGuid;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (e.OldGuid == failurePassingScoreShapeGuid)
                                                                        {
                                                                            failurePassingScoreShapeGuid = e.NewGuid;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (e.OldGuid == surveyPassingScoreLabelGuid)
                                                                            {
                                                                                surveyPassingScoreLabelGuid = e.NewGuid;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (e.OldGuid == successPassingScoreLabelGuid)
                                                                                {
                                                                                    successPassingScoreLabelGuid = e.NewGuid;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (e.OldGuid == failurePassingScoreLabelGuid)
                                                                                    {
                                                                                        failurePassingScoreLabelGuid = e.NewGuid;
                                                                                    }
                                                                                    else if (e.OldGuid == successguid)
                                                                                    {
                                                                                        successguid = e.NewGuid;
                                                                                    }
                                                                                    else if (e.OldGuid == failureguid)
                                                                                    {
                                                                                        failureguid = e.NewGuid;
                                                                                    }
                                                                                    else if (e.OldGuid == successtriggerguid)
                                                                                    {
                                                                                        successtriggerguid = e.NewGuid;
                                                                                    }
                                                                                    else if (e.OldGuid == failuretriggerguid)
                                                                                    {
                                                                                        failuretriggerguid = e.NewGuid;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // When this interaction itself has received the new Guid, its quiz link is re-created.
            // A carried snapshot becomes a newly registered quiz, and then the linked quiz gets a
            // fresh Guid and points at this slide.
            if (e.NewGuid == Guid)
            {
                ISlideBase myslide = Slide;
                if (serializedquiz != null && myslide != null)
                {
                    // The snapshot is pointed at this slide, given a new Guid, linked and
                    // registered. Its old Guid and four score variable Guids are kept, so the
                    // source quiz can be detected and references remapped.
                    Guid oldguid = serializedquiz.Guid;
                    serializedquiz.ResultSlideGuid = myslide.Guid;
                    serializedquiz.Guid = Guid.NewGuid();
                    quizguid = serializedquiz.Guid;
                    Story.QuizManager.AddQuiz(serializedquiz);
                    Guid scorepointsguid = serializedquiz.ScorePointsGuid;
                    Guid scorepctguid = serializedquiz.ScorePctGuid;
                    Guid passpointsguid = serializedquiz.PassPointsGuid;
                    Guid passpctguid = serializedquiz.PassPctGuid;
                    bool isfound = false;
                    //must check if this came from paste, never been serialized

                    if (Slide.AdditionalProperties.Contains("oldprojguid") && !(Slide.AdditionalProperties["oldprojguid"]
                        .Equals(Slide.Project.Guid)))
                    {
                        //in the case of pasting, quiz cannot be found, it is definitely new
                        isfound = false;
                    }
                    else
                    {
                        // Otherwise the source counts as found when a registered quiz still has
                        // the snapshot's old Guid.
                        IEnumerable<IQuiz> allquizzes = Story.QuizManager.GetQuizzes(); 
                        foreach (IQuiz existingQuiz in allquizzes)
                        {
                            if (existingQuiz.Guid == oldguid)
                            {
                                isfound = true;
                                break;
                            }
                        }
                    }
                    if (isfound)
                    {
                        // Only then are the quiz's variables ensured, with the second argument
                        // true. Every slide trigger that refers to an old score or pass variable
                        // Guid is then remapped to the Guid the quiz holds afterwards; an
                        // unchanged Guid maps onto itself.
                        serializedquiz.EnsureVariables(Project as Story, true);

                        myslide.Triggers.UpdateGuids(new GuidChangedEventArgs(scorepointsguid, serializedquiz.ScorePointsGuid));
                        myslide.Triggers.UpdateGuids(new GuidChangedEventArgs(scorepctguid, serializedquiz.ScorePctGuid));
                        myslide.Triggers.UpdateGuids(new GuidChangedEventArgs(passpointsguid, serializedquiz.PassPointsGuid));
                        myslide.Triggers.UpdateGuids(new GuidChangedEventArgs(passpctguid, serializedquiz.PassPctGuid));
                        // Score display shapes are renamed from the variable names captured at
                        // clone time to the current names of the quiz's variables, and only for
                        // variables that are found.
                        foreach (IShape shape in GetAllUserScoreShapes())
                        {
                            IVariable var = Project.Variables.Find(serializedquiz.ScorePointsGuid);
                            if (var != null)
                            {
                                shape.RenameVariable(var, scorepointsvarname, var.Name);
                            }
                            var = Project.Variables.Find(serializedquiz.ScorePctGuid);
                            if (var != null)
                            {
                                shape.RenameVariable(var, scorepctvarname, var.Name);
                            }
                        }
                        foreach (IShape shape in GetAllPassingScoreShapes())
                        {
                            IVariable var = Project.Variables.Find(serializedquiz.PassPointsGuid);
                            if (var != null)
                            {
                                shape.RenameVariable(var, passpointsvarname, var.Name);
                            }
                            var = Project.Variables.Find(serializedquiz.PassPctGuid);
                            if (var != null)
                            {
                                shape.RenameVariable(var, passpctvarname, var.Name);
                            }
                        }
                    }
                    // The snapshot is used once, whether or not variables were remapped.
                    serializedquiz = null;
                }
                // The quiz under quizguid, which is the newly registered snapshot when there was
                // one, is pointed at this slide and given another fresh Guid. base.UpdateGuids
                // then runs a second time with the same arguments.
                QuizmakerQuiz myQuiz = null;
                var quizzes = Story.QuizManager.GetAllQuizzes().ToList();
                
                foreach (IQuiz quiz in quizzes)
                {
                    if (quiz.Guid == quizguid)
                    {
                        myQuiz = (QuizmakerQuiz)quiz;
                        break;
                    }
                }
                if (myQuiz != null)
                {
                    myQuiz.ResultSlideGuid = Slide.Guid;
                    myQuiz.Guid = Guid.NewGuid();
                    quizguid = myQuiz.Guid;
                    base.UpdateGuids(e);
                }
            }
        }

        /// <summary>
        /// After a paste, the retry buttons' jump targets are refreshed and the quiz updates its
        /// property paths for this project.
        /// </summary>
        public override void OnSlidePasted(bool isImport)
        {
            base.OnSlidePasted(isImport);
            QuizmakerQuiz myQuiz = GetQuizmakerQuiz();
            if (myQuiz != null)
            {
                UpdateResetTrigger(myQuiz);
                myQuiz.UpdatePropertyPaths(Project);
            }
        }

        protected override void OnSlideAdded(ISlideBase slide)
        {
            base.OnSlideAdded(slide);
            //in this case user removed the slide and then undid. however the quiz was removed as well. we must make sure it is back
            if (quizwhenremoved != null)
            {
                // Registers the held quiz again and restores the variables removed with it; the
                // field is then cleared so a later add does not register it a second time.
                Story.QuizManager.AddQuiz(quizwhenremoved);
                quizwhenremoved.RestoreRemovedVariables();
            }
            quizwhenremoved = null;
        }

        protected override void OnSlideRemoved(ISlideBase slide)
        {
            base.OnSlideRemoved(slide);
            // Only a removal that is not part of disposal takes the quiz out. The quiz is kept in
            // quizwhenremoved for OnSlideAdded.
            if (!slide.IsDisposing)
            {
                //remove the quiz as well
                quizwhenremoved = GetQuizFromAllQuizzes();
                if (quizwhenremoved != null)
                {
                    quizwhenremoved.RemoveQuiz();
                }
            }
        }
        /// <summary>
        /// Collects the retry buttons the same way GetResultButtons does, and on each one retargets
        /// the last specific jump-to-slide and jump-to-scene triggers. Buttons without such
        /// triggers are left alone.
        /// </summary>
        private void UpdateResetTrigger(QuizmakerQuiz myQuiz)
        {
            List<IShape> resultButtons = new List<IShape>();
            if (ResultSlideType == ResultSlideType.Graded)
            {
                IShape resetShape = GetRetryShape(ResultSlideBaseType.Success);
                if (resetShape != null)
                {
                    resultButtons.Add(resetShape);
                }
                resetShape = GetRetryShape(ResultSlideBaseType.Failure);
                if (resetShape != null)
                {
                    resultButtons.Add(resetShape);
                }
            }
            else
            {
                IShape resetShape = GetRetryShape(ResultSlideBaseType.Root);
                if (resetShape != null)
                {
                    resultButtons.Add(resetShape);
                }
            }
            //in this case, we must update the first question gotoslide
            foreach (IShape resultButton in resultButtons)
            {
                // The last specific jump-to-slide trigger on each retry button is pointed at the
                // quiz's first slide, or at Guid.Empty when there is none. The last specific scene
                // jump is pointed at the primary scene.
                ITriggerBase gotoslide = resultButton.Triggers.LastOrDefault(
                    trigger => trigger.Data.Action ==
                               Zaldaren.Design.Triggers.Action.jumpToSlide
                    && trigger.Data.ActionSubType ==
                    ActionSubType.Specific);
                if (gotoslide != null)
                {
                    gotoslide.Data.JumpToSlideGuid = myQuiz.GetFirstSlideInQuiz()?.Guid ?? Guid.Empty;
                }
                var gotoscene = resultButton.Triggers.LastOrDefault(
                    trigger => trigger.Data.Action ==
                               Zaldaren.Design.Triggers.Action.jumpToScene
                    && trigger.Data.ActionSubType ==
                    ActionSubType.Specific);
                if (
                        gotoscene != null &&
                        Project.Primary != null)
                {
                    gotoscene.Data.JumpToSceneGuid = Project.Primary.Guid;
                }
            }
        }

        /// <summary>
        /// Writes every Guid and setting. UnusedOptionShapes is read through its property, so an
        /// empty collection is created and written when none existed. The variable name fields are
        /// written only in clone contexts, through SerializeQuizVariableNames.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("quizguid", quizguid);

            info.AddValue("surveyUserScoreShapeGuid", surveyUserScoreShapeGuid);
            info.AddValue("successUserScoreShapeGuid", successUserScoreShapeGuid);
            info.AddValue("failureUserScoreShapeGuid", failureUserScoreShapeGuid);

            info.AddValue("surveyPassingScoreShapeGuid", surveyPassingScoreShapeGuid);
            info.AddValue("successPassingScoreShapeGuid", successPassingScoreShapeGuid);
            info.AddValue("failurePassingScoreShapeGuid", failurePassingScoreShapeGuid);

            info.AddValue("surveyUserScoreLabelGuid", surveyUserScoreLabelGuid);
            info.AddValue("successUserScoreLabelGuid", successUserScoreLabelGuid);
            info.AddValue("failureUserScoreLabelGuid", failureUserScoreLabelGuid);

            info.AddValue("surveyPassingScoreLabelGuid", surveyPassingScoreLabelGuid);
            info.AddValue("successPassingScoreLabelGuid", successPassingScoreLabelGuid);
            info.AddValue("failurePassingScoreLabelGuid", failurePassingScoreLabelGuid);

            info.AddValue("surveyReviewGuid", surveyReviewGuid);
            info.AddValue("successReviewGuid", successReviewGuid);
            info.AddValue("failureReviewGuid", failureReviewGuid);

            info.AddValue("surveyPrintGuid", surveyPrintGuid);
            info.AddValue("successPrintGuid", successPrintGuid);
            info.AddValue("failurePrintGuid", failurePrintGuid);

            info.AddValue("surveyRetryGuid", surveyRetryGuid);
            info.AddValue("successRetryGuid", successRetryGuid);
            info.AddValue("failureRetryGuid", failureRetryGuid);

            info.AddValue("successtriggerguid", successtriggerguid);
            info.AddValue("failuretriggerguid", failuretriggerguid);
            info.AddValue("failureguid", failureguid);
            info.AddValue("successguid", successguid);

            info.AddValue("quizAttempts", quizAttempts);
            info.AddValue("resultType", type);
            info.AddValue("finishActionSuccess", finishActionSuccess);
            info.AddValue("finishActionFailure", finishActionFailure);
            info.AddValue("resultFinishUrlSuccess", resultFinishUrlSuccess);
            info.AddValue("resultFinishUrlFailure", resultFinishUrlFailure);
            info.AddValue("UnusedOptionShapes", UnusedOptionShapes);
            
            // For clone contexts only, the quiz travels along: the live quiz when registered,
            // otherwise the snapshot, together with its variable names for later renaming.
            if ((context.State & StreamingContextStates.Clone) > 0)
            {
                QuizmakerQuiz quiz = GetQuiz(false);
                if (quiz != null)
                {
                    info.AddValue("quiz", quiz);
                    SerializeQuizVariableNames(info, quiz);
                }
                else
                {
                    if (serializedquiz != null)
                    {
                        info.AddValue("quiz", serializedquiz);
                        SerializeQuizVariableNames(info, serializedquiz);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a name entry only for variables found in the project, so a missing variable leaves
        /// that name at its empty default on the receiving side.
        /// </summary>
        private void SerializeQuizVariableNames(SerializationInfo info, QuizmakerQuiz quiz)
        {
            IVariable scorePoints = Project.Variables.Find(quiz.ScorePointsGuid);
            if (scorePoints != null)
            {
                info.AddValue("scorepointsvarname", scorePoints.Name);
            }
            IVariable scorePct = Project.Variables.Find(quiz.ScorePctGuid);
            if (scorePct != null)
            {
                info.AddValue("scorepctvarname", scorePct.Name);
            }
            IVariable passPoints = Project.Variables.Find(quiz.PassPointsGuid);
            if (passPoints != null)
            {
                info.AddValue("passpointsvarname", passPoints.Name);
            }
            IVariable passPct = Project.Variables.Find(quiz.PassPctGuid);
            if (passPct != null)
            {
                info.AddValue("passpctvarname", passPct.Name);
            }
        }

        #region IDeserializationCallback Implementation
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
        }

        /// <summary>
        /// Called once per serialized entry. The base gets the entry first; then it is matched by
        /// name against each field written by GetObjectData, and the first match stores the value
        /// and returns true. Unmatched names return false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            else
            {
                if (Serialization.GetGuid(entry, c, "quizguid", ref quizguid))
                {
                    return true;
                }

                else
                {
                    if (Serialization.GetGuid(entry, c, "surveyUserScoreShapeGuid", ref surveyUserScoreShapeGuid))
                    {
                        return true;
                    }
                    else
                    {
                        if (Serialization.GetGuid(entry, c, "successUserScoreShapeGuid", ref successUserScoreShapeGuid))
                        {
                            return true;
                        }
                        else
                        {
                            if (Serialization.GetGuid(entry, c, "failureUserScoreShapeGuid", ref failureUserScoreShapeGuid))
                            {
                                return true;
                            }
                            else
                            {
                                if (Serialization.GetGuid(entry, c, "surveyPassingScoreShapeGuid", ref surveyPassingScoreShapeGuid))
                                {
                                    return true;
                                }
                                else
                                {
                                    if (Serialization.GetGuid(entry, c, "successPassingScoreShapeGuid", ref successPassingScoreShapeGuid))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        if (Serialization.GetGuid(entry, c, "failurePassingScoreShapeGuid", ref failurePassingScoreShapeGuid))
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            if (Serialization.GetGuid(entry, c, "surveyUserScoreLabelGuid", ref surveyUserScoreLabelGuid))
                                            {
                                                return true;
                                            }
                                            else
                                            {
                                                if (Serialization.GetGuid(entry, c, "successUserScoreLabelGuid", ref successUserScoreLabelGuid))
                                                {
                                                    return true;
                                                }
                                                else
                                                {
                                                    if (Serialization.GetGuid(entry, c, "failureUserScoreLabelGuid", ref failureUserScoreLabelGuid))
                                                    {
                                                        return true;
                                                    }
                                                    else
                                                    {
                                                        if (Serialization.GetGuid(entry, c, "surveyPassingScoreLabelGuid", ref surveyPassingScoreLabelGuid))
                                                        {
                                                            return true;
                                                        }
                                                        else
                                                        {
                                                            if (Serialization.GetGuid(entry, c, "successPassingScoreLabelGuid", ref successPassingScoreLabelGuid))
                                                            {
                                                                return true;
                                                            }
                                                            else
                                                            {
                                                                if (Serialization.GetGuid(entry, c, "failurePassingScoreLabelGuid", ref failurePassingScoreLabelGuid))
                                                                {
                                                                    return true;
                                                                }
                                                                else
                                                                {
                                                                    if (Serialization.GetGuid(entry, c, "surveyReviewGuid", ref surveyReviewGuid))
                                                                    {
                                                                        return true;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (Serialization.GetGuid(entry, c, "successReviewGuid", ref successReviewGuid))
                                                                        {
                                                                            return true;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (Serialization.GetGuid(entry, c, "failureReviewGuid", ref failureReviewGuid))
                                                                            {
                                                                                return true;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (Serialization.GetGuid(entry, c, "surveyPrintGuid", ref surveyPrintGuid))
                                                                                {
                                                                                    return true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (Serialization.GetGuid(entry, c, "successPrintGuid", ref successPrintGuid))
                                                                                    {
                                                                                        return true;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (Serialization.GetGuid(entry, c, "failurePrintGuid", ref failurePrintGuid))
                                                                                        {
                                                                                            return true;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (Serialization.GetGuid(entry, c, "surveyRetryGuid", ref surveyRetryGuid))
                                                                                            {
                                                                                                return true;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (Serialization.GetGuid(entry, c, "successRetryGuid", ref successRetryGuid))
                                                                                                {
                                                                                                    return true;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (Serialization.GetGuid(entry, c, "failureRetryGuid", ref failureRetryGuid))
                                                                                                    {
                                                                                                        return true;
                                                                                                    }
                                                                                                    if (Serialization.GetGuid(entry, c, "successtriggerguid", ref successtriggerguid))
                                                                                                    {
                                                                                                        return true;
                                                                                                    }
                                                                                                    if (Serialization.GetGuid(entry, c, "failuretriggerguid", ref failuretriggerguid))
                                                                                                    {
                                                                                                        return true;
                                                                                                    }
                                                                                                    if (Serialization.GetGuid(entry, c, "successguid", ref successguid))
                                                                                                    {
                                                                                                        return true;
                                                                                                    }
                                                                                                    if (Serialization.GetGuid(entry, c, "failureguid", ref failureguid))
                                                                                                    {
                                                                                                        return true;
                                                                                                    }

                                                                                                    object obj = null;

                                                                                                    // The quiz entry becomes the snapshot rather than
                                                                                                    // being registered; UpdateGuids registers it later.
                                                                                                    if ((obj = Serialization.GetValue(entry, "quiz")) != null)
                                                                                                    {
                                                                                                        serializedquiz = (QuizmakerQuiz)obj;
                                                                                                        return true;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // Enum entries are cast directly from the stored
                                                                                                        // object to their enum types.
                                                                                                        if ((obj = Serialization.GetValue(entry, "quizAttempts")) != null)
                                                                                                        {
                                                                                                            quizAttempts = (Zaldaren.Enums.InteractionAttempts)obj;
                                                                                                            return true;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if ((obj = Serialization.GetValue(entry, "resultType")) != null)
                                                                                                            {
                                                                                                                type = (Zaldaren.Enums.ResultSlideType)obj;
                                                                                                                return true;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if ((obj = Serialization.GetValue(entry, "finishActionSuccess")) != null)
                                                                                                                {
                                                                                                                    finishActionSuccess = (ResultFinishAction)obj;
                                                                                                                    return true;
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if ((obj = Serialization.GetValue(entry, "finishActionFailure")) != null)
                                                                                                                    {
                                                                                                                        finishActionFailure = (ResultFinishAction)obj;
                                                                                                                        return true;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if ((obj = Serialization.GetValue(entry, "UnusedOptionShapes")) != null)
                                                                                                                        {
                                                                                                                            unusedOptionShapes = (UnusedShapesCollection)obj;
                                                                                                                            return true;
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            // String entries go through Serialization.GetString,
                                                                                                                            // in the same matched-by-name manner as the Guid
                                                                                                                            // entries.
                                                                                                                            if (Serialization.GetString(entry, c, "resultFinishUrlSuccess", ref resultFinishUrlSuccess))
                                                                                                                            {
                                                                                                                                return true;
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                if (Serialization.GetString(entry, c, "resultFinishUrlFailure", ref resultFinishUrlFailure))
                                                                                                                                {
                                                                                                                                    return true;
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    if (Serialization.GetString(entry, c, "scorepointsvarname", ref scorepointsvarname))
                                                                                                                                    {
                                                                                                                                        return true;
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                    {
                                                                                                                                        if (Serialization.GetString(entry, c, "scorepctvarname", ref scorepctvarname))
                                                                                                                                        {
                                                                                                                                            return true;
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                        {
                                                                                                                                            if (Serialization.GetString(entry, c, "passpointsvarname", ref passpointsvarname))
                                                                                                                                            {
                                                                                                                                                return true;
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                            {
                                                                                                                                                if (Serialization.GetString(entry, c, "passpctvarname", ref passpctvarname))
                                                                                                                                                {
                                                                                                                                                    return true;
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Restores the current undo state.
        /// </summary>
        /// <param name="state">The state to restore.</param>
        public override void Restore(Zaldaren.Model.IHistoryState state)
        {
            base.Restore(state);
        }

        /// <summary>
        /// Requires Project to be a Story and throws InvalidOperationException otherwise. The cast
        /// assumes the LMS result quiz is a QuizmakerQuiz and passes a null result through as null.
        /// </summary>
        private QuizmakerQuiz GetQmQuiz()
        {
            if (Project is Story story)
            {
                return (QuizmakerQuiz)story.QuizManager
                    .GetLMSResultSlideQuiz();
            }
            throw new InvalidOperationException();
        }
    }
}
