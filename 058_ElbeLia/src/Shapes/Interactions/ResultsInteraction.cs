/*
 * Builds and maintains a quiz results slide. Initialize registers a new quiz with the story's quiz
 * manager and keeps only its Guid in quizguid; later lookups find the quiz again by that Guid. The
 * creation methods place a title, score boxes, icons and buttons on the slide and on success and
 * failure layers. They then add show-layer triggers conditioned on quiz variables, plus submit
 * triggers. On publish the class adds evaluation, timer and retry-limit actions to the player
 * objects. For copy, clipboard and paste it carries the quiz and its variable names so UpdateGuids
 * can register the quiz again under a fresh Guid and fix variable references.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Timers;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.StockMedia;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Triggers;

namespace ElbeLia.Shapes.Interactions
{
    /// <summary>
    /// Persisted in two ways. Binary serialization goes through GetObjectData, SetObjectData and
    /// the private SerializationInfo constructor. XML output is built by CreateXElement.
    /// </summary>
    [Serializable]
    public sealed class ResultsInteraction : FreeFormInteractionBase, IStorylineResultsInteraction
    {
        /// <summary>
        /// Hides the base constant with new; the XName override returns it as the element name
        /// written for this interaction.
        /// </summary>
        public new const string LocalName = "rsltsIntr";

        /// <summary>
        /// Fixed offsets used only by the legacy layout and by GetCenteredRect. The newer layout
        /// spaces its shapes with ScaledSpacing instead.
        /// </summary>
        private const float InnerMargin = 40f;
        private const float TextSpacing = 20f;
        /// <summary>
        /// The four layer and trigger Guids start as Guid.Empty. When a Guid does not resolve,
        /// SubSlideSuccess, SubSlideFailure, SuccessTrigger and FailureTrigger fall back to a
        /// search and store what they find.
        /// </summary>
        private Guid successLayerGuid = Guid.Empty;
        private Guid failureLayerGuid = Guid.Empty;
        private Guid successtriggerguid = Guid.Empty;
        private Guid failuretriggerguid = Guid.Empty;
        /// <summary>
        /// Any value other than Unlimited makes publishing add a retry counter variable and make
        /// the retry button's show action depend on that counter.
        /// </summary>
        private InteractionAttempts quizAttempts = InteractionAttempts.Unlimited;
        /// <summary>
        /// Set only through SetSlideType. It picks the layout in both creation paths, and
        /// UpdateShowLayerTriggers only acts when it is Graded.
        /// </summary>
        private Zaldaren.Enums.ResultSlideType type;
        private ResultsInteractionSource source;
        /// <summary>
        /// Key into the story's quiz manager. CreateQuiz sets it, and UpdateGuids replaces it with
        /// a fresh Guid when the interaction receives a new Guid.
        /// </summary>
        private Guid quizguid;
        /// <summary>
        /// Holds the quiz detached by OnSlideRemoved until OnSlideAdded registers it again.
        /// </summary>
        private IQuiz quizwhenremoved;
        /// <summary>
        /// Quiz carried by a copy or by deserialization rather than looked up live. UpdateGuids
        /// consumes it and sets it back to null.
        /// </summary>
        private IQuiz serializedquiz;
        /// <summary>
        /// Variable names captured when the slide was copied. They are filled by the copy
        /// constructor or SetObjectData, and UpdateGuids passes them as the old names when renaming
        /// variable references inside shapes.
        /// </summary>
        private string scorePointsVarName = string.Empty;
        private string scorePctVarName = string.Empty;
        private string passPointsVarName = string.Empty;
        private string passPctVarName = string.Empty;
        private string passedVarName = string.Empty;
        private string passedQuizzesVarName = string.Empty;
        private string failedQuizzesVarName = string.Empty;
        private string totalQuizzesVarName = string.Empty;

        /// <summary>
        /// Key names for the captured variable names. Binary serialization writes and reads all
        /// eight under the LowerCase keys. The XML writer uses the CamelCase names for the first
        /// four attributes and the LowerCase names for the other four.
        /// </summary>
        private static class QuizVariableNameConstants
        {
            internal static class CamelCase
            {
                internal const string ScorePtsVarName = "scorePtsVarName";
                internal const string ScorePctVarName = "scorePctVarName";
                internal const string PassPtsVarName = "passPtsVarName";
                internal const string PassPctVarName = "passPctVarName";
            }

            internal static class LowerCase
            {
                internal const string ScorePointsVarName = "scorepointsvarname";
                internal const string ScorePctVarName = "scorepctvarname";
                internal const string PassPointsVarName = "passpointsvarname";
                internal const string PassPctVarName = "passpctvarname";
                internal const string PassedVarName = "passedvarname";
                internal const string PassedQuizzesVarName = "passedquizzesvarname";
                internal const string FailedQuizzesVarName = "failedquizzesvarname";
                internal const string TotalQuizzesVarName = "totalquizzesvarname";
            }
        }

        public ResultsInteraction()
        {
        }

        /// <summary>
        /// Copies the Guids, attempts setting, slide type and captured variable names. The
        /// serialized quiz is cloned through ObjectCloner with the same copy options as the shape.
        /// </summary>
        public ResultsInteraction(ResultsInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            quizguid = other.quizguid;
            successtriggerguid = other.successtriggerguid;
            failuretriggerguid = other.failuretriggerguid;
            successLayerGuid = other.successLayerGuid;
            failureLayerGuid = other.failureLayerGuid;
            quizAttempts = other.quizAttempts;
            type = other.type;
            serializedquiz = ObjectCloner.CloneMember(other.serializedquiz, copyOptions);
            scorePointsVarName = other.scorePointsVarName;
            scorePctVarName = other.scorePctVarName;
            passPointsVarName = other.passPointsVarName;
            passPctVarName = other.passPctVarName;
            passedVarName = other.passedVarName;
            passedQuizzesVarName = other.passedQuizzesVarName;
            failedQuizzesVarName = other.failedQuizzesVarName;
            totalQuizzesVarName = other.totalQuizzesVarName;

            // When the source carries no serialized quiz, its live quiz is looked up without
            // creating one (create is false). That quiz is cloned so UpdateGuids on the copy has a
            // quiz to register.
            if (this.serializedquiz is null)
            {
                IQuiz uiQuiz = other.GetQuiz(false);
                if (uiQuiz is not null)
                {
                    this.serializedquiz = ObjectCloner.CloneMember(uiQuiz, copyOptions);
                }
            }
        }

        public ResultsInteraction(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private ResultsInteraction(SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        protected override XName XName => LocalName;

        /// <summary>
        /// Base initialization runs first, then a new quiz is created and registered. Each call
        /// makes another quiz and overwrites quizguid.
        /// </summary>
        public override void Initialize(ISlideBase slideBase)
        {
            base.Initialize(slideBase);
            CreateQuiz(slideBase);
        }

        /// <summary>
        /// The project must be a Story: the as-cast yields null otherwise, and the QuizManager
        /// access then throws. The new quiz is bound to the given slide, and its Guid becomes the
        /// key for every later GetQuiz lookup.
        /// </summary>
        private IQuiz CreateQuiz(ISlideBase slide)
        {
            Story story = this.Project as Story;
            ElbeLia.Quiz.Quiz quiz = new ElbeLia.Quiz.Quiz(story, slide);
            story.QuizManager.AddQuiz(quiz);
            this.quizguid = quiz.Guid;

            return quiz;
        }

        /// <summary>
        /// Always returns exactly four entries, in this order: score points, score percent, pass
        /// points and pass percent. An entry is an empty string when the quiz or that variable is
        /// missing. GetQuiz may create a quiz here when the slide has an owner.
        /// </summary>
        public List<string> SpecialVariableNames()
        {
            List<string> retlist = new List<string>();
            IQuiz quiz = this.GetQuiz();
            if (quiz is not null)
            {
                IVariable variable = this.Project.Variables.Find(quiz.ScorePointsGuid);
                retlist.Add(variable is not null ? variable.Name : string.Empty);

                variable = this.Project.Variables.Find(quiz.ScorePctGuid);
                retlist.Add(variable is not null ? variable.Name : string.Empty);

                variable = this.Project.Variables.Find(quiz.PassPointsGuid);
                retlist.Add(variable is not null ? variable.Name : string.Empty);

                variable = this.Project.Variables.Find(quiz.PassPctGuid);
                retlist.Add(variable is not null ? variable.Name : string.Empty);
            }
            else
            {
                retlist.Add("");
                retlist.Add("");
                retlist.Add("");
                retlist.Add("");
            }

            return retlist;
        }

        public override InteractionType InteractionType => InteractionType.Results;

        protected override string DefaultName => Properties.CaptureResources.Resources.ResultSlideInteractionName;

        protected override string InteractionTypeId => "Result Slide";

        /// <summary>
        /// Horizontal midpoint of the slide; for a 720 by 540 slide CenterX is 360 and CenterY is
        /// 270.
        /// </summary>
        private float CenterX => Slide.Size.Width / 2f;

        private float CenterY => Slide.Size.Height / 2f;

        protected override bool HasReviewMode => false;

        public override bool SlideSupportsInteraction => true;

        public Zaldaren.Enums.ResultSlideType ResultSlideType => type;

        /// <summary>
        /// Setting ContentLibrary asks the quiz to make its name unique in the project; every other
        /// value is only stored.
        /// </summary>
        public ResultsInteractionSource Source
        {
            get => this.source;
            set
            {
                this.source = value;
                if (this.source == ResultsInteractionSource.ContentLibrary)
                {
                    IQuiz quiz = this.GetQuiz();
                    quiz?.EnsureUniqueName(this.Project, true);
                }
            }
        }

        /// <summary>
        /// Both checks scan every shape across states and layers, including layer shapes, for a
        /// trigger with the given action.
        /// </summary>
        public bool HasReviewTrigger => this.GetButtonsWithAction(Zaldaren.Design.Triggers.Action.ReviewQuizSL).Any();

        public bool HasRetryTrigger => this.GetButtonsWithAction(Zaldaren.Design.Triggers.Action.ResetQuizSL).Any();

        /// <summary>
        /// Source is set through the property, so its ContentLibrary branch never runs from this
        /// path.
        /// </summary>
        private void SetSlideType(Zaldaren.Enums.ResultSlideType resultSlideType)
        {
            this.Source = ResultsInteractionSource.BuiltIn;
            type = resultSlideType;
        }

        /// <summary>
        /// The newer layout; which slide it builds depends on the type and on the quiz's results
        /// mode.
        /// </summary>
        public void CreateResultSlideShapes(Zaldaren.Enums.ResultSlideType resultSlideType)
        {
            SetSlideType(resultSlideType);
            CreateNewResultSlideShapes();
        }

        /// <summary>
        /// The legacy layout, built with fixed point offsets instead of values scaled from the
        /// slide's shorter side.
        /// </summary>
        public void CreateResultSlideLegacyShapes(Zaldaren.Enums.ResultSlideType resultSlideType)
        {
            SetSlideType(resultSlideType);
            CreateOldResultsSlideShapes();
        }

        /// <summary>
        /// Graded slides get score labels and values, a divider line and success and failure
        /// layers. Survey slides get a centered message with a check mark. Every type ends with
        /// triggers, a bottom review or print button and a submit trigger.
        /// </summary>
        private void CreateOldResultsSlideShapes()
        {
            ISlide slide = this.Slide as ISlide;

            ITextBox titleTextBox = ShapeFactory.CreateShape<ITextBox>(slide);
            titleTextBox.PlaceholderType = PlaceholderType.Body;
            // Graded slides show the results text; every other type shows the thank-you text.
            titleTextBox.Text = (type == Zaldaren.Enums.ResultSlideType.Graded ? Properties.CaptureResources
                .Resources.ResultSlideResultsText : Properties.CaptureResources.Resources.ResultSlideThankYouText);
            titleTextBox.ResizeToFitText();
            // Centered horizontally, TextSpacing below the top; the size comes from
            // ResizeToFitText just above.
            titleTextBox.Location = new RectangleF(this.CenterX - (titleTextBox.Width / 2), TextSpacing,
                titleTextBox.Width, titleTextBox.Height);

            if (type == Zaldaren.Enums.ResultSlideType.Graded)
            {
                this.CreateUserScoreLabelShape();
                this.CreateUserScoreShape();
                this.CreatePassingScoreLabelShape();
                this.CreatePassingScoreShape();

                Shape horizontalLine = (Shape) ShapeFactory.Create<LineShape>(slide);
                // Zero-height line across the vertical center, inset InnerMargin on both sides.
                // For a 720-wide slide it starts at x 40 and is 640 wide.
                horizontalLine.Location = new RectangleF(InnerMargin, CenterY, Slide.Size.Width - (InnerMargin * 2), 0);
                horizontalLine.Appearance.LineStyle.LineWidth = 1.5f;
                horizontalLine.Appearance.LineType = LineType.Solid;
                horizontalLine.Appearance.SolidLine.Color = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
                horizontalLine.Appearance.Shadow.Distance = 3;
                horizontalLine.Appearance.Shadow.Color =
                    ThemeColor.FromColor(Color.FromArgb(62, Color.Black), 100000);
                horizontalLine.Appearance.Shadow.Blur = 3f;

                ITextBox userMessage = ShapeFactory.CreateShape<ITextBox>(slide);
                userMessage.PlaceholderType = PlaceholderType.Body;
                userMessage.Text = Properties.CaptureResources.Resources.ResultColon;
                userMessage.ResizeToFitText();
                userMessage.Location = new RectangleF(this.CenterX - userMessage.Width / 2, this.CenterY + TextSpacing,
                    userMessage.Width, userMessage.Height);
                // The layer messages are placed TextSpacing below this bottom edge.
                float userMessageBottom = userMessage.Bottom;

                SubSlide passSubSlide = new SubSlide(slide.SubSlides);
                // The layer Guid is stored so SubSlideSuccess and the show-layer trigger can find
                // this layer later.
                successLayerGuid = passSubSlide.Guid;
                passSubSlide.Appearance.FillType = FillType.Solid;
                passSubSlide.Name = Properties.CaptureResources.Resources.ResultSlideSuccessSubSlideName;

                SetLayerProperties(passSubSlide);

                ITextBox messageTextBox = ShapeFactory.CreateShape<ITextBox>(passSubSlide);
                messageTextBox.Text = Properties.CaptureResources.Resources.CongratulationsYouPassed;
                messageTextBox.ResizeToFitText(false);
                messageTextBox.Location = new RectangleF(this.CenterX - messageTextBox.Width / 2,
                    userMessageBottom + TextSpacing, messageTextBox.Width, messageTextBox.Height);

                // Vertical middle of the pass message. The check mark and the failure icon are
                // both centered on it, so the icons line up on the two layers.
                float messageCenter = messageTextBox.Location.Y + (messageTextBox.Height / 2);

                IShape checkBox = CreateCheckBoxShape(passSubSlide);
                // The check mark sits 10 points left of the message's left edge.
                checkBox.Location = new RectangleF(messageTextBox.Left - 10 - checkBox.Width,
                    messageCenter - (checkBox.Height / 2), checkBox.Width, checkBox.Height);

                SubSlide failSubSlide = new SubSlide(slide.SubSlides);
                failureLayerGuid = failSubSlide.Guid;
                failSubSlide.Appearance.FillType = FillType.Solid;
                failSubSlide.Name = Properties.CaptureResources.Resources.ResultSlideFailureSubSlideName;

                SetLayerProperties(failSubSlide);

                ITextBox messageTextBoxFail = ShapeFactory.CreateShape<ITextBox>(failSubSlide);
                messageTextBoxFail.Text = Properties.CaptureResources.Resources.YouDidNotPass;
                messageTextBoxFail.ResizeToFitText(false);
                // Reuses the pass message's Top, so both layer messages sit at the same height.
                messageTextBoxFail.Location = new RectangleF(this.CenterX - messageTextBoxFail.Width / 2,
                    messageTextBox.Top, messageTextBoxFail.Width, messageTextBoxFail.Height);

                MultiplyShape multiplyShape = (MultiplyShape) ShapeFactory.Create<MultiplyShape>(failSubSlide);
                multiplyShape.Appearance.SolidFill.Color = ThemeColor.FromColor(Color.Red, 100000);
                multiplyShape.Appearance.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
                multiplyShape.Appearance.LineStyle.LineWidth = 1.5f;
                multiplyShape.Appearance.Shadow.Color =
                    ThemeColor.FromColor(Color.FromArgb(62, Color.Black), 100000);
                multiplyShape.Appearance.Shadow.Blur = 3f;
                multiplyShape.Appearance.Shadow.Distance = 3f;
                multiplyShape.Width = 26;
                multiplyShape.Height = 26;
                // The cross icon is fixed at 26 by 26 and placed 10 points left of the failure
                // message, like the check mark on the pass layer.
                multiplyShape.Location = new RectangleF(messageTextBoxFail.Left - 10 - multiplyShape.Width,
                    messageCenter - (multiplyShape.Height / 2), multiplyShape.Width, multiplyShape.Height);
            }
            else if (type == Zaldaren.Enums.ResultSlideType.Survey)
            {
                // The survey variant creates no layers; message and check mark sit on the base
                // slide at the vertical center.
                ITextBox messageTextBox = ShapeFactory.CreateShape<ITextBox>(Slide);
                messageTextBox.Text = Properties.CaptureResources.Resources.ResultSlideSurveyTextBoxText;
                messageTextBox.ResizeToFitText(false);
                messageTextBox.Location =
                    new RectangleF(this.CenterX - messageTextBox.Width / 2, this.CenterY - messageTextBox.Height / 2,
                        messageTextBox.Width, messageTextBox.Height);

                IShape checkBox = CreateCheckBoxShape(Slide);
                checkBox.Location = new RectangleF(messageTextBox.Left - checkBox.Width - 10,
                    this.CenterY - (checkBox.Height / 2), checkBox.Width, checkBox.Height);
            }

            // UpdateTriggers only adds show-layer triggers for Graded slides whose layers exist.
            // The review or print button goes along the bottom edge.
            UpdateTriggers();
            CreateReviewShape();
            this.CreateSubmitQuizTrigger();
        }

        /// <summary>
        /// Shorter side of the slide; the newer layout is scaled from it. A 720 by 540 slide gives
        /// 540.
        /// </summary>
        private int Dimension => Math.Min(Slide.Size.Height, Slide.Size.Width);

        /// <summary>
        /// Half of any extra height on a portrait slide, which moves the layout into a centered
        /// square; 0 on landscape. A 540 by 960 slide gives 210.
        /// </summary>
        private int TopOffset => Math.Max(0, Slide.Size.Height - Slide.Size.Width) / 2;

        /// <summary>
        /// Integer division, so 540 gives 21.
        /// </summary>
        private int ScaledSpacing => Dimension / 25;

        /// <summary>
        /// 40 percent of Dimension, truncated; 540 gives 216.
        /// </summary>
        private int ResultsBoxWidth => (int) (Dimension * 0.40);

        /// <summary>
        /// Truncated vertical center; a 540-high slide gives 270.
        /// </summary>
        private int ResultsBoxTop => (int) this.CenterY;

        /// <summary>
        /// Integer quarter of Dimension; 540 gives 135.
        /// </summary>
        private int ResultsBoxHeight => Dimension / 4;

        /// <summary>
        /// Divisor applied to the font sizes of the newer layout. With new font scaling it is 1.
        /// Otherwise it grows only on slides wider than 1.34:1 that are taller than the default
        /// 16:9 project height. For 1920 by 1080, if 1080 exceeds that height, the ratio is about
        /// 1.778 and the factor about 1.337, so 12 pt becomes about 8.98 pt.
        /// </summary>
        private float FontScaling
        {
            get
            {
                if (this.Project.UseNewFontScaling)
                {
                    return 1;
                }

                return ((float) Slide.Size.Width / Slide.Size.Height) > 1.34f &&
                       Slide.Size.Height > Zaldaren.UserSettings.AuthoringSettings.Default16By9ProjectSize.Height
                    ? (float) Slide.Size.Width / Slide.Size.Height / 1.33f
                    : 1;
            }
        }

        /// <summary>
        /// The two score boxes sit ScaledSpacing either side of center. On 720 by 540, with CenterX
        /// 360, width 216 and spacing 21, the score box spans 123 to 339 and the points box 381 to
        /// 597.
        /// </summary>
        private float ScoreBoxLeft => this.CenterX - this.ResultsBoxWidth - ScaledSpacing;

        private float PointsBoxLeft => this.CenterX + ScaledSpacing;

        /// <summary>
        /// The Graded branch dereferences the quiz without a null check, so a quiz must exist;
        /// GetQuiz creates one when the slide has an owner. A quiz in ResultsSlides mode that must
        /// pass gets the combined layout. Any type other than Graded or Survey gets the blank
        /// layout.
        /// </summary>
        private void CreateNewResultSlideShapes()
        {
            switch (type)
            {
                case Zaldaren.Enums.ResultSlideType.Graded:
                    IQuiz quiz = this.GetQuiz();
                    if (quiz.ResultsMode == QuizResultsMode.ResultsSlides && quiz.MustPass)
                    {
                        this.CreateCombinedResultsSlide();
                    }
                    else
                    {
                        this.CreateGradedResultsSlide();
                    }

                    break;
                case Zaldaren.Enums.ResultSlideType.Survey:
                    this.CreateSurveyResultsSlide();
                    break;
                default:
                    this.CreateBlankResultsSlide();
                    break;
            }
        }

        /// <summary>
        /// EnsureVariables runs first because the failure message below dereferences the names of
        /// the failed-quizzes and total-quizzes variables. The combined layers carry only an icon
        /// and a message, with no score boxes or buttons.
        /// </summary>
        private void CreateCombinedResultsSlide()
        {
            IQuiz quiz = this.GetQuiz();
            quiz.EnsureVariables(this.Project);
            // The success layer uses Accent3 and the pass icon.
            this.CreateResultsTitle();

            // success layer
            this.successLayerGuid =
                this.CreateCombinedResultLayer(Properties.CaptureResources.Resources.ResultSlideSuccessSubSlideName,
                    Properties.CaptureResources.Resources.CombinedSucceesMessage,
                    ThemeColor.FromTheme(ThemeColorType.Accent3, 100000),
                    Properties.CaptureResources.Resources.PassSvg);

            // failure layer
            string failMessage = string.Format(Properties.CaptureResources.Resources.CombinedFailureMessage,
                this.Project.Variables.Find(quiz.FailedQuizzesGuid).Name,
                this.Project.Variables.Find(quiz.TotalQuizzesGuid).Name);
            // The failure message is built from a format resource with the two variable names
            // inserted, so the text refers to those variables. This layer uses Accent4 and the
            // fail icon.
            this.failureLayerGuid =
                this.CreateCombinedResultLayer(Properties.CaptureResources.Resources.ResultSlideFailureSubSlideName,
                    failMessage,
                    ThemeColor.FromTheme(ThemeColorType.Accent4, 100000),
                    Properties.CaptureResources.Resources.FailSvg);

            // triggers
            this.UpdateTriggers();

            // submit
            this.CreateSubmitQuizTrigger();
        }

        private Guid CreateCombinedResultLayer(string layerName, string layerText, ThemeColor color, byte[] iconSvg)
        {
            SubSlide subSlide = new SubSlide((this.Slide as ISlide)?.SubSlides);
            subSlide.Appearance.FillType = FillType.Solid;
            subSlide.Name = layerName;
            SetLayerProperties(subSlide);

            this.CreateResultIconAndMessage(layerText, iconSvg, color, subSlide);

            return subSlide.Guid;
        }

        /// <summary>
        /// The pass-percent and pass-points variables must already exist, since their Names are
        /// dereferenced. The score boxes go on the base slide and the score values on each layer in
        /// the same rectangles. The success layer gets one review button; the failure layer gets a
        /// review and a retry button.
        /// </summary>
        private void CreateGradedResultsSlide()
        {
            IQuiz quiz = this.GetQuiz();
            this.IsAccessible = false;

            #region Create shapes

            // The interaction is marked not accessible before its shapes are built.
            this.CreateResultsTitle();

            // score outcome box
            this.CreateScoreBox(Properties.CaptureResources.Resources.ResultSlideYourScoreTitle,
                string.Format(Properties.CaptureResources.Resources.ResultSlidePassingScoreVariableText,
                    this.Project.Variables.Find(quiz.PassPctGuid).Name),
                this.ScoreBoxLeft);

            // points outcome box
            this.CreateScoreBox(Properties.CaptureResources.Resources.ResultSlideYourPointsTitle,
                string.Format(Properties.CaptureResources.Resources.ResultSlidePassingPointsText,
                    this.Project.Variables.Find(quiz.PassPointsGuid).Name),
                this.PointsBoxLeft);

            // success layer
            this.successLayerGuid =
                this.CreateResultLayer(Properties.CaptureResources.Resources.ResultSlideSuccessSubSlideName,
                    Properties.CaptureResources.Resources.NiceJobYouPassed,
                    ThemeColor.FromTheme(ThemeColorType.Accent3, 100000),
                    quiz,
                    Properties.CaptureResources.Resources.PassSvg);

            // failure layer
            this.failureLayerGuid =
                this.CreateResultLayer(Properties.CaptureResources.Resources.ResultSlideFailureSubSlideName,
                    Properties.CaptureResources.Resources.SorryYouDidNotPass,
                    ThemeColor.FromTheme(ThemeColorType.Accent4, 100000),
                    quiz,
                    Properties.CaptureResources.Resources.FailSvg);

            // review button
            this.CreateReviewButton(
                this.SubSlideSuccess,
                ResultButtons.ReviewQuiz,
                this.ResultsBoxTop + this.ResultsBoxHeight);

            // review and retry buttons
            var reviewButton = this.CreateReviewButton(
                this.SubSlideFailure,
                ResultButtons.ReviewQuiz,
                this.ResultsBoxTop + this.ResultsBoxHeight);

            // All three buttons start centered by CreateReviewButton; the pair on the failure
            // layer is then split.
            var retryButton = this.CreateReviewButton(
                this.SubSlideFailure,
                ResultButtons.RetryQuiz,
                this.ResultsBoxTop + this.ResultsBoxHeight);

            // center aligned
            reviewButton.Width = retryButton.Width = Math.Max(reviewButton.Width, retryButton.Width);
            // Both buttons get the larger width and sit either side of center, half of
            // ScaledSpacing apart from it. The half uses integer division. Example: widths 100 and
            // 120, spacing 21, center 360. Both become 120, review starts at 230 and retry at 370.
            reviewButton.Left = this.CenterX - reviewButton.Width - (this.ScaledSpacing / 2);
            retryButton.Left = this.CenterX + (this.ScaledSpacing / 2);

            // review triggers
            this.UpdateTriggers();

            // submit
            this.CreateSubmitQuizTrigger();

            #endregion

            // Tab order is set last, because it reads every shape created above.
            this.CustomizeTabOrder();
        }

        /// <summary>
        /// Sorts the accessible shapes by a sort key looked up from their position in default tab
        /// order. A position missing from the map keeps its own index as the key. The map values
        /// are a permutation of 0 to 13, so positions 14 and above keep their place after the
        /// mapped ones. Example: position 9 gets key 0 and moves first; position 0 gets key 2 and
        /// becomes third.
        /// </summary>
        private void CustomizeTabOrder()
        {
            // This operation should be performed every time after creating a graded results slide
            // Set up custom tab order index input
            var gradedResultsTabIndexMap = new Dictionary<int, int>
            {
                { 0, 2 },
                { 1, 4 },
                { 2, 8 },
                { 3, 11 },
                { 4, 12 },
                { 5, 1 },
                { 6, 5 },
                { 7, 9 },
                { 8, 13 },
                { 9, 0 },
                { 10, 3 },
                { 11, 7 },
                { 12, 6 },
                { 13, 10 },
            };

            IList<TabOrderShape> orderedShapes =
                TabOrderShapeSorter.GetOrderedShapes(
                    TabOrderShapeGatherer.GetTabOrderShapesInContainer(this.Slide as ITabOrderedObjectContainer),
                    TabOrderMode.Default);

            // Indexes are assigned after the accessibility filter, so they count accessible shapes
            // only. OrderBy is stable, so equal keys keep their default order.
            List<TabOrderShape> orderedShapesWithCustomizedIndex = orderedShapes.Where(s => s.IsAccessible)
                .Select((shape, index) => (Shape: shape, Index: index))
                .ToList()
                .OrderBy(t => gradedResultsTabIndexMap.TryGetValue(t.Index, out int order) ? order : t.Index)
                .Select(t => t.Shape)
                .ToList();

            // Inaccessible shapes that are not on the layout are handed to the persistence step
            // separately from the ordered list.
            var shapesOnLayoutAndNotAccessible = orderedShapes.Where(s => !s.IsAccessible && !s.IsOnLayout).ToList();

            TabOrderPersistence tabOrderPersistence = new TabOrderPersistence();
            tabOrderPersistence.PersistTabOrderValues((this.Slide as ITabOrderedObjectContainer)?.TabOrderForShapes,
                orderedShapesWithCustomizedIndex,
                shapesOnLayoutAndNotAccessible,
                TabOrderMode.Custom);
        }

        /// <summary>
        /// The title uses the title placeholder and centered text. It starts TopOffset plus two
        /// ScaledSpacing from the top, so it stays inside the centered square on portrait slides.
        /// </summary>
        private void CreateResultsTitle()
        {
            ITextBox titleTextBox = ShapeFactory.CreateShape<ITextBox>(this.Slide);
            titleTextBox.PlaceholderType = PlaceholderType.Title;
            titleTextBox.Text = this.SetTextWithFormatting(
                titleTextBox as ITextBaseFormat,
                Properties.CaptureResources.Resources.ResultSlideQuizResultsText,
                selection => { selection.Paragraph.Alignment = TextAlign.Center; });
            titleTextBox.ResizeToFitText();
            // The width is read after fitting while wrapping is still off, so it is the
            // single-line text width plus ScaledSpacing on each side. Wrapping and shape autofit
            // then let later text changes grow the box downward.
            float width = titleTextBox.Width + (this.ScaledSpacing * 2);
            titleTextBox.WrapText = true;
            titleTextBox.Autofit = Autofit.Shape;
            titleTextBox.Location = new RectangleF(
                this.CenterX - (width / 2),
                this.TopOffset + (this.ScaledSpacing * 2),
                width,
                titleTextBox.Height);
        }

        private void CreateScoreBox(string title, string referenceText, float left)
        {
            // The reference text is placed before the line because the line's height position
            // depends on the text's measured height.
            this.CreateScoreBackground(left);

            // title
            this.CreateScoreTitle(title, left);

            // reference
            float topOffset = this.CreateScoreReference(referenceText, left);

            // line
            this.CreateScoreLine(topOffset, left);
        }

        /// <summary>
        /// Filled rectangle in Accent1 with graduation 1 and no outline. It is excluded from
        /// accessibility, so tab ordering skips it.
        /// </summary>
        private void CreateScoreBackground(float left)
        {
            ThemeColor background = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
            background.AddGraduation(1);

            IShape overlayBox = (IShape) ShapeFactory.Create<RectangleShape>(this.Slide);
            overlayBox.Location = new RectangleF(left, this.ResultsBoxTop, this.ResultsBoxWidth, this.ResultsBoxHeight);
            overlayBox.Appearance.SolidFill.Color = background;
            overlayBox.Appearance.LineType = LineType.None;
            overlayBox.IsAccessible = false;
        }

        /// <summary>
        /// Bold, centered 11 pt divided by FontScaling, pinned to the top edge of the box at full
        /// box width.
        /// </summary>
        private void CreateScoreTitle(string title, float left)
        {
            ITextBox titleTextBox = ShapeFactory.CreateShape<ITextBox>(this.Slide);
            titleTextBox.Text = this.SetTextWithFormatting(titleTextBox as ITextBaseFormat, title, selection =>
            {
                selection.Font.Size = 11 / this.FontScaling;
                selection.Font.Bold = true;
                selection.Paragraph.LineSpacingRule = LineSpacingRule.Exactly;
                selection.Paragraph.Alignment = TextAlign.Center;
            });
            titleTextBox.Width = this.ResultsBoxWidth;
            titleTextBox.WrapText = true;
            titleTextBox.Autofit = Autofit.Shape;
            titleTextBox.ResizeToFitText();
            titleTextBox.Location = new RectangleF(left, this.ResultsBoxTop, this.ResultsBoxWidth, titleTextBox.Height);
        }

        /// <summary>
        /// A zero-height line inset ScaledSpacing on both sides, placed where the reference text
        /// begins. Example: top 270, height 135, reference height 20, width 216 and spacing 21 give
        /// y 385 and length 174.
        /// </summary>
        private void CreateScoreLine(float topOffset, float left)
        {
            ThemeColor lineColor = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
            lineColor.AddGraduation(3);

            Shape verticalLine = (Shape) ShapeFactory.Create<LineShape>(this.Slide);
            int width = this.ResultsBoxWidth - (this.ScaledSpacing * 2);
            verticalLine.Location = new RectangleF(left + this.ScaledSpacing,
                this.ResultsBoxTop + this.ResultsBoxHeight - (topOffset - 0), width, 0);
            verticalLine.Appearance.LineStyle.LineWidth = 1f;
            verticalLine.Appearance.LineType = LineType.Solid;
            verticalLine.Appearance.SolidLine.Color = lineColor;
            verticalLine.IsAccessible = false;
        }

        /// <summary>
        /// Centered 8 pt divided by FontScaling, placed so its bottom edge meets the box's bottom
        /// edge. It returns its height, which places the divider line.
        /// </summary>
        private float CreateScoreReference(string referenceText, float left)
        {
            ITextBox referenceTextBox = ShapeFactory.CreateShape<ITextBox>(this.Slide);
            referenceTextBox.Text = this.SetTextWithFormatting(referenceTextBox as ITextBaseFormat, referenceText,
                selection =>
                {
                    selection.Font.Size = 8 / this.FontScaling;
                    selection.Paragraph.LineSpacingRule = LineSpacingRule.Exactly;
                    selection.Paragraph.Alignment = TextAlign.Center;
                });
            referenceTextBox.Width = this.ResultsBoxWidth;
            referenceTextBox.WrapText = true;
            referenceTextBox.Autofit = Autofit.Shape;
            referenceTextBox.ResizeToFitText();
            referenceTextBox.Location = new RectangleF(left,
                (this.ResultsBoxTop + this.ResultsBoxHeight) - referenceTextBox.Height, this.ResultsBoxWidth,
                referenceTextBox.Height);
            return referenceTextBox.Height;
        }

        /// <summary>
        /// Empty layer with the standard layer settings; the blank results slide uses two of these
        /// so the success and failure Guids exist.
        /// </summary>
        private Guid CreateBlankResultLayer(string layerName)
        {
            SubSlide subSlide = new SubSlide((this.Slide as ISlide)?.SubSlides);
            subSlide.Appearance.FillType = FillType.Solid;
            subSlide.Name = layerName;

            SetLayerProperties(subSlide);

            return subSlide.Guid;
        }

        /// <summary>
        /// Settings shared by every result layer created here, including StopOtherSubSlides set to
        /// true.
        /// </summary>
        private static void SetLayerProperties(ISubSlide layer)
        {
            layer.HideAtTimeEnd = false;
            layer.Modal = false;
            layer.PauseMainTimeline = false;
            layer.HideAllDuringExtendedTime = false;
            layer.StopOtherSubSlides = true;
        }

        /// <summary>
        /// Each layer gets the icon and message plus two large score texts, laid over the score
        /// boxes in exactly the same rectangles. A score variable that cannot be found leaves its
        /// text box out.
        /// </summary>
        private Guid CreateResultLayer(string layerName, string layerText, ThemeColor color, IQuiz quiz,
            byte[] iconSvg)
        {
            SubSlide subSlide = new SubSlide((this.Slide as ISlide)?.SubSlides);
            subSlide.Appearance.FillType = FillType.Solid;
            subSlide.Name = layerName;
            SetLayerProperties(subSlide);

            this.CreateResultIconAndMessage(layerText, iconSvg, color, subSlide);

            this.CreateScoreVariableTextbox(this.Project.Variables.Find(quiz.ScorePctGuid),
                Properties.CaptureResources.Resources.ResultSlidePercentScore,
                color,
                subSlide,
                this.ScoreBoxLeft);
            this.CreateScoreVariableTextbox(this.Project.Variables.Find(quiz.ScorePointsGuid),
                Properties.CaptureResources.Resources.ResultSlidePointsScore,
                color,
                subSlide,
                this.PointsBoxLeft);

            return subSlide.Guid;
        }

        /// <summary>
        /// The vertical start is Dimension over 3 when the icon should sit near the middle,
        /// otherwise Dimension over 5, plus TopOffset. Example: Dimension 540, TopOffset 0, not
        /// centered gives top 108. The icon diameter is 81, and the message starts at 108 plus 81
        /// plus 21, which is 210. Returns the message's bottom edge.
        /// </summary>
        private float CreateResultIconAndMessage(string message, byte[] iconSvg, ThemeColor color,
            ISlideBase slideBase)
        {
            float topOffset = this.TopOffset +
                              (this.IsIconAndMessageVerticallyCentered ? this.Dimension / 3f : this.Dimension / 5f);
            float iconDiameter = this.Dimension * 0.15f;

            // text box
            ITextBox messageTextBox = ShapeFactory.CreateShape<ITextBox>(slideBase);
            messageTextBox.Text = message;
            messageTextBox.Text = this.SetTextWithFormatting(messageTextBox as ITextBaseFormat, message, selection =>
            {
                selection.Paragraph.Alignment = TextAlign.Center;
                selection.Font.Size = 12 / this.FontScaling;
            });
            // The message wraps within half of Dimension, 270 for 540, and is centered below the
            // icon with one ScaledSpacing gap.
            messageTextBox.WrapText = true;
            messageTextBox.Width = this.Dimension / 2;
            messageTextBox.ResizeToFitText(false);
            messageTextBox.Location =
                new RectangleF(this.CenterX - messageTextBox.Width / 2, topOffset + iconDiameter + this.ScaledSpacing,
                    messageTextBox.Width, messageTextBox.Height);

            // group
            IGroup group = ShapeFactory.Create<Group>(slideBase);
            group.IsAccessible = false;

            // circle
            Shape circle = (Shape) ShapeFactory.Create<OvalShape>(slideBase);
            // A white disc, inset 1 point on each side of the icon's square, is created before the
            // icon; both are put in a group that accessibility skips.
            circle.Appearance.LineType = LineType.None;
            circle.Appearance.SolidFill.Color = ThemeColor.FromColor(Color.White, 100000);
            circle.Location = new RectangleF(this.CenterX - (iconDiameter / 2) + 1, topOffset + 1, iconDiameter - 2,
                iconDiameter - 2);
            circle.IsAccessible = false;
            circle.Parent = group;

            // icon
            IShape icon = (IShape) new SvgToVectorShapeConverter(new ImageContainerFactory(), new SvgIconRenderer(new SvgPathCoordinatesNormalizer()), new LocationCalculator(), Zaldaren.Instances.ErrorReporter)
                .ConvertToShape(
                    new MemoryStream(iconSvg),
                    new SizeF(iconDiameter, iconDiameter),
                    slideBase,
                    true);
            // The icon is built from the SVG bytes at the icon diameter and recolored with the
            // layer color; it is placed over the disc's square.
            icon.Appearance.SolidFill.Color = color;
            icon.Location = new RectangleF(this.CenterX - (iconDiameter / 2), topOffset, iconDiameter,
                iconDiameter);
            icon.IsAccessible = false;
            icon.Parent = group;

            return messageTextBox.Bottom;
        }

        /// <summary>
        /// Survey slides always use the centered position. Otherwise a quiz must exist, and only
        /// the combined layout, ResultsSlides mode with must-pass, is centered.
        /// </summary>
        private bool IsIconAndMessageVerticallyCentered
        {
            get
            {
                if (this.ResultSlideType == Zaldaren.Enums.ResultSlideType.Survey)
                {
                    return true;
                }

                IQuiz quiz = this.GetQuiz();
                return quiz.ResultsMode == QuizResultsMode.ResultsSlides && quiz.MustPass;
            }
        }

        /// <summary>
        /// The template receives the variable's name, so the text box shows that variable's
        /// reference. Text is 30 pt divided by FontScaling, centered, and colored by the theme type
        /// of the given color. The box fills the whole score rectangle and is vertically centered.
        /// </summary>
        private void CreateScoreVariableTextbox(IVariable variable, string scoreTemplate, ThemeColor color,
            ISubSlide layer, float left)
        {
            if (variable is not null)
            {
                ITextBox scoreTextBox = ShapeFactory.CreateShape<ITextBox>(layer);
                scoreTextBox.Autofit = Autofit.Text;
                using (TextEditor te = new TextEditor(scoreTextBox as ITextBaseFormat))
                {
                    te.LoadRtfOrState(string.Format(scoreTemplate, variable.Name), null, null);
                    te.Control.SelectAll();
                    te.Control.Document.Selection.Font.Size = 30 / this.FontScaling;
                    te.Control.Document.Selection.Font.ForeColor =
                        new TextColor(color.ThemeColorType, 0);
                    te.Control.Document.Selection.Paragraph.Alignment = TextAlign.Center;
                    scoreTextBox.Text = te.Control.Document.State;
                }

                scoreTextBox.VerticalAlign = Zaldaren.Enums.VerticalAlign.Middle;
                scoreTextBox.Location = new RectangleF(left, this.ResultsBoxTop, this.ResultsBoxWidth,
                    this.ResultsBoxHeight);
            }
        }

        /// <summary>
        /// The button is sized to its text plus ScaledSpacing on each side, then wrapping is
        /// enabled. Its vertical center is halfway between centeredBelowY and the bottom of the
        /// centered square. Example graded slide, 720 by 540: the midpoint of 405 and 540 is 472.5,
        /// so a 30-high button starts at 457.5.
        /// </summary>
        private Shapes.Interactions.ResultButtonShape CreateReviewButton(ISlideBase layer,
            ResultButtons resultButtonType, float centeredBelowY)
        {
            var reviewButton = ShapeFactory.Create<ResultButtonShape>(shape =>
                shape.Initialize(layer, resultButtonType));
            reviewButton.WrapText = false;
            reviewButton.Autofit = Autofit.Shape;
            reviewButton.Text = this.SetTextWithFormatting(reviewButton, reviewButton.Text, selection =>
            {
                selection.Font.Size = 12 / this.FontScaling;
                selection.Paragraph.Alignment = TextAlign.Center;
            });
            reviewButton.ResizeToFitText();
            float width = reviewButton.Width + (this.ScaledSpacing * 2);
            reviewButton.WrapText = true;
            reviewButton.Location =
                new RectangleF((this.CenterX - (width / 2)), ((centeredBelowY + this.CenterY + Dimension / 2) / 2) - (reviewButton.Height / 2), width,
                    reviewButton.Height);
            // Left false so the location counts as generated rather than set by the user.
            reviewButton.UserDefinedLocation = false;
            // A retry button gets a reset trigger followed by a go-to-first-slide trigger with an
            // empty target. Every other button gets a review trigger labeled with its plain text.
            if (resultButtonType == ResultButtons.RetryQuiz)
            {
                reviewButton.Triggers.Add(new ResetQuizTrigger(this.Slide.Guid));
                reviewButton.Triggers.Add(new GotoFirstSlideInQuizTrigger(Guid.Empty));
            }
            else
            {
                reviewButton.Triggers.Add(new ReviewQuizTrigger(reviewButton.PlainText, this.Slide.Guid));
            }

            return reviewButton;
        }

        /// <summary>
        /// Loads the text into a temporary editor, selects everything and runs the callback on the
        /// selection. It returns the editor's state string, which the caller assigns back as the
        /// shape's text.
        /// </summary>
        private string SetTextWithFormatting(ITextBaseFormat textBox, string text,
            Action<ITextRange> formatText)
        {
            using (TextEditor te = new TextEditor(textBox))
            {
                te.LoadRtfOrState(text, null, null);
                te.Control.SelectAll();
                formatText(te.Control.Document.Selection);
                return te.Control.Document.State;
            }
        }

        /// <summary>
        /// A survey slide gets only a centered icon and message in Accent1 with graduation 3, and a
        /// submit trigger; it has no layers or buttons.
        /// </summary>
        private void CreateSurveyResultsSlide()
        {
            ThemeColor tent = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
            tent.AddGraduation(3);

            this.CreateResultIconAndMessage(Properties.CaptureResources.Resources.SurveyResultsSlideThankYou,
                Properties.CaptureResources.Resources.SurveySvg, tent, this.Slide);
            this.CreateSubmitQuizTrigger();
        }

        /// <summary>
        /// The blank slide shows a thank-you message with the survey icon and creates two empty
        /// layers. Its review button sits between the message bottom and the bottom of the centered
        /// square.
        /// </summary>
        private void CreateBlankResultsSlide()
        {
            ThemeColor tent = ThemeColor.FromTheme(ThemeColorType.Accent1, 100000);
            tent.AddGraduation(3);

            float messageBottom =
                this.CreateResultIconAndMessage(Properties.CaptureResources.Resources.BlankResultsSlideThankYou,
                    Properties.CaptureResources.Resources.SurveySvg, tent, this.Slide);

            this.successLayerGuid = this.CreateBlankResultLayer(Properties.CaptureResources.Resources.ResultSlideSuccessSubSlideName);
            this.failureLayerGuid = this.CreateBlankResultLayer(Properties.CaptureResources.Resources.ResultSlideFailureSubSlideName);

            this.CreateReviewButton(this.Slide, ResultButtons.ReviewQuiz, messageBottom);

            this.CreateSubmitQuizTrigger();
        }

        /// <summary>
        /// Each call appends another submit trigger for this slide.
        /// </summary>
        public void CreateSubmitQuizTrigger()
        {
            this.Slide.Triggers.Add(new SubmitQuizTrigger(this.Slide.Guid));
        }

        /// <summary>
        /// Show-layer triggers are refreshed before submit triggers.
        /// </summary>
        public void UpdateTriggers()
        {
            this.UpdateShowLayerTriggers();
            this.UpdateSubmitTriggers();
        }

        /// <summary>
        /// Acts only when a quiz exists and the type is Graded. Each existing layer gets exactly
        /// one show trigger that runs OnStart. A missing trigger is created and its Guid stored; an
        /// existing one has its conditions cleared so repeated calls never stack conditions.
        /// </summary>
        private void UpdateShowLayerTriggers()
        {
            IQuiz quiz = this.GetQuiz();
            if (quiz is not null)
            {
                ISlide slide = this.Slide as ISlide;
                // The layer properties are read before SuccessTrigger and FailureTrigger, because
                // their fallback searches match on the layer Guids these getters may refresh.
                ISubSlide successSubSlide = this.SubSlideSuccess;
                ISubSlide failureSubSlide = this.SubSlideFailure;

                if (type == Zaldaren.Enums.ResultSlideType.Graded || type == Zaldaren.Enums.ResultSlideType.Graded)
                {
                    quiz.EnsureVariables(this.Project);
                    // Combined slides test the quiz's passed variable. Other slides compare score
                    // points against pass points: with score 8 and pass 8 the success condition
                    // holds and the failure condition does not.
                    bool isCombined = quiz.ResultsMode == QuizResultsMode.ResultsSlides && quiz.MustPass;
                    if (successSubSlide != null)
                    {
                        ITriggerBase successTrigger = this.SuccessTrigger;
                        if (successTrigger == null)
                        {
                            successTrigger = TriggerBaseCreator.Create(Properties.CaptureResources.Resources
                                .ResultSlideSuccessTriggerName, TriggerType.Internal, null);
                            this.successtriggerguid = successTrigger.Guid;
                            successTrigger.Data.Action = Zaldaren.Design.Triggers.Action.showSubSlide;
                            successTrigger.Data.OnStringEvent = "OnStart";
                            successTrigger.Data.ShowSubSlideGuid = successSubSlide.Guid;
                            slide.Triggers.Add(successTrigger);
                        }
                        else
                        {
                            successTrigger.Conditions.Clear();
                        }

                        ITriggerConditionItem condition = successTrigger.Conditions.AddCondition();
                        if (isCombined)
                        {
                            condition.VariableGuid = quiz.PassedGuid;
                            condition.BoolValue = "True";
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.Equality;
                        }
                        else
                        {
                            condition.VariableGuid = quiz.ScorePointsGuid;
                            condition.Variable2Guid = quiz.PassPointsGuid;
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.GreaterThanOrEqualTo;
                        }

                        // Change is called after the condition is rebuilt, for both the new and
                        // the reused trigger.
                        successTrigger.Change();
                    }

                    if (failureSubSlide != null)
                    {
                        ITriggerBase failureTrigger = this.FailureTrigger;
                        if (failureTrigger == null)
                        {
                            failureTrigger = TriggerBaseCreator.Create(Properties.CaptureResources.Resources
                                .ResultSlideFailureTriggerName, TriggerType.Internal, null);
                            this.failuretriggerguid = failureTrigger.Guid;
                            failureTrigger.Data.Action = Zaldaren.Design.Triggers.Action.showSubSlide;
                            failureTrigger.Data.OnStringEvent = "OnStart";
                            failureTrigger.Data.ShowSubSlideGuid = failureSubSlide.Guid;
                            slide.Triggers.Add(failureTrigger);
                        }
                        else
                        {
                            failureTrigger.Conditions.Clear();
                        }

                        ITriggerConditionItem condition = failureTrigger.Conditions.AddCondition();
                        if (isCombined)
                        {
                            condition.VariableGuid = quiz.PassedGuid;
                            condition.BoolValue = "False";
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.Equality;
                        }
                        else
                        {
                            condition.VariableGuid = quiz.ScorePointsGuid;
                            condition.Variable2Guid = quiz.PassPointsGuid;
                            condition.TriggerConditionDataType = TriggerConditionDataType.VariableValue;
                            condition._Operator = Operators.LessThan;
                        }

                        failureTrigger.Change();
                    }

                    slide.SetSelectedTimeManager(slide as Zaldaren.Timeline.Interfaces.Model.ITimeManager,
                        Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.Change);
                }
            }
        }

        /// <summary>
        /// Does nothing without a quiz, in Questions mode, or when this slide has no submit trigger
        /// of its own. Otherwise each child result slide in the quiz's results list gets its own
        /// submit trigger, placed before this slide's submit trigger. Children that already have
        /// one are skipped, so calling it again adds nothing.
        /// </summary>
        private void UpdateSubmitTriggers()
        {
            IQuiz quiz = this.GetQuiz();
            if (quiz is null || quiz.ResultsMode == QuizResultsMode.Questions)
            {
                return;
            }

            ITriggerBase submitResultsTrigger = this.GetSubmitResultsTrigger(this.Slide.Guid);
            if (submitResultsTrigger is null)
            {
                return;
            }

            using (var submitTriggerProvider = new SubmitTriggerProvider())
            {
                // Invalid child result slides are removed from the quiz before its results list is
                // read.
                quiz.RemoveInvalidChildCombinedResultSlides(submitTriggerProvider);

                foreach (IResultQuestionData resultQuestionData in quiz.ResultsDataList)
                {
                    var childResultSlide = this.Slide.Project.GetSlide(resultQuestionData.ID);

                    // replace the submit on a result slide in the last position to make sure 
                    // that all child slides have been evaluated
                    if (childResultSlide is not null && this.GetSubmitResultsTrigger(childResultSlide.Guid) is null)
                    {
                        this.Slide.Triggers.InsertBefore(submitResultsTrigger,
                            new SubmitQuizTrigger(childResultSlide.Guid));
                    }
                }
            }
        }

        /// <summary>
        /// Matches on both the submit action and the result slide Guid carried in the custom action
        /// data; returns null when there is no match.
        /// </summary>
        private ITriggerBase GetSubmitResultsTrigger(Guid resultSlideGuid)
        {
            return this.Slide.Triggers.FirstOrDefault(trigger =>
                trigger.Data.Action == Zaldaren.Design.Triggers.Action.SubmitQuizSL &&
                trigger.Data.CustomActionData.Guid == resultSlideGuid);
        }

        /// <summary>
        /// A 31 by 26 check mark with green fill, white outline and a soft shadow, used by the
        /// legacy layout on the base slide or on a layer.
        /// </summary>
        public static IShape CreateCheckBoxShape(ISlideBase slide)
        {
            CheckMarkShape shape = (CheckMarkShape) ShapeFactory.Create<CheckMarkShape>(slide);
            shape.Appearance.SolidFill.Color = ThemeColor.FromColor(Color.Green, 100000);
            shape.Appearance.SolidLine.Color = ThemeColor.FromColor(Color.White, 100000);
            shape.Appearance.LineStyle.LineWidth = 1.5f;
            shape.Appearance.Shadow.Color = ThemeColor.FromColor(Color.FromArgb(62, Color.Black), 100000);
            shape.Appearance.Shadow.Blur = 3f;
            shape.Appearance.Shadow.Distance = 3f;
            shape.Height = 26;
            shape.Width = 31;
            return shape;
        }

        /// <summary>
        /// Base slide shapes come first, then every layer's shapes, with nulls dropped. ExSlideBase
        /// must be an ISlide, because the direct cast throws otherwise.
        /// </summary>
        public IReadOnlyList<IShape> AllShapes
        {
            get
            {
                List<IShape> results = Slide.Shapes.Where(shape => shape != null).ToList();
                results.AddRange((from subslide in ((ISlide)ExSlideBase).SubSlides from shape in subslide.Shapes where shape != null select shape).ToList());
                return results;
            }
        }

        /// <summary>
        /// A quiz is created only when the slide has an owner, so for a slide not yet owned this
        /// returns null when no quiz matches.
        /// </summary>
        public IQuiz GetQuiz()
        {
            return this.GetQuiz(this.Slide.Owner != null);
        }

        /// <summary>
        /// Returns the first registered quiz whose Guid equals quizguid. Without a match and with
        /// create set, CreateQuiz makes a new quiz and repoints quizguid at it.
        /// </summary>
        private IQuiz GetQuiz(bool create)
        {
            IEnumerable<IQuiz> allQuizzes = this.Story.QuizManager.GetQuizzes();
            foreach (IQuiz quiz in allQuizzes.Where(q => q.Guid == this.quizguid))
            {
                return quiz;
            }

            return create == false ? null : this.CreateQuiz(this.Slide);
        }

        /// <summary>
        /// Searches GetAllQuizzes instead of GetQuizzes and never creates a quiz.
        /// </summary>
        private IQuiz GetQuizFromAllQuizzes()
        {
            return this.Story.QuizManager.GetAllQuizzes().FirstOrDefault(q => q.Guid == this.quizguid);
        }

        /// <summary>
        /// Looks the layer up by the stored Guid, then by the name Success. The field is updated to
        /// the found layer's Guid, or to Guid.Empty when neither lookup succeeds.
        /// </summary>
        public ISubSlide SubSlideSuccess
        {
            get
            {
                ISubSlide sub = this.GetSubSlide(this.successLayerGuid);
                if (sub is not null)
                {
                    return sub;
                }

                sub = this.GetSubSlide("Success");
                this.successLayerGuid = sub is not null ? sub.Guid : Guid.Empty;
                return sub;
            }
        }

        public ISubSlide SubSlideFailure
        {
            get
            {
                ISubSlide sub = this.GetSubSlide(this.failureLayerGuid);
                if (sub is not null)
                {
                    return sub;
                }

                sub = this.GetSubSlide("Failure");
                this.failureLayerGuid = sub is not null ? sub.Guid : Guid.Empty;
                return sub;
            }
        }

        /// <summary>
        /// Looks the trigger up by the stored Guid, then takes the first slide trigger that shows
        /// the success layer. The result's Guid, or Guid.Empty, is stored for the next call.
        /// </summary>
        private ITriggerBase SuccessTrigger
        {
            get
            {
                ITriggerBase trigger = this.Slide.Triggers.GetTrigger(this.successtriggerguid);
                if (trigger is not null)
                {
                    return trigger;
                }

                trigger = this.Slide.Triggers.FirstOrDefault(t => t.Data.ShowSubSlideGuid == this.successLayerGuid);
                this.successtriggerguid = trigger is not null ? trigger.Guid : Guid.Empty;
                return trigger;
            }
        }

        private ITriggerBase FailureTrigger
        {
            get
            {
                ITriggerBase trigger = this.Slide.Triggers.GetTrigger(this.failuretriggerguid);
                if (trigger is not null)
                {
                    return trigger;
                }

                trigger = this.Slide.Triggers.FirstOrDefault(t => t.Data.ShowSubSlideGuid == this.failureLayerGuid);
                this.failuretriggerguid = trigger is not null ? trigger.Guid : Guid.Empty;
                return trigger;
            }
        }

        /// <summary>
        /// A history entry is recorded before the value changes, and only when the new value
        /// differs.
        /// </summary>
        public InteractionAttempts QuizAttempts
        {
            get => this.quizAttempts;
            set
            {
                if (this.quizAttempts != value)
                {
                    this.AddHistory(ElbeLia.Properties.CaptureResources.Resources.Attempts);
                    this.quizAttempts = value;
                }
            }
        }

        /// <summary>
        /// Both score variables must exist, or nothing is created. The box is placed right of
        /// center, two rows above the vertical center. Example with height 20: 270 minus 2 times 40
        /// gives 190. Its width is then stretched to end InnerMargin from the right edge.
        /// </summary>
        private void CreateUserScoreShape()
        {
            IQuiz quiz = this.GetQuiz();

            if (quiz is not null)
            {
                IVariable pctvar = this.Project.Variables.Find(quiz.ScorePctGuid);
                IVariable ptsvar = this.Project.Variables.Find(quiz.ScorePointsGuid);
                if (pctvar is not null && ptsvar is not null)
                {
                    ITextBox pctResult = ShapeFactory.CreateShape<ITextBox>(this.Slide);
                    pctResult.PlaceholderType = PlaceholderType.Body;
                    pctResult.Text = string.Format(Properties.CaptureResources.Resources.ResultSlideYourVarsTextBoxText, pctvar.Name, ptsvar.Name);
                    pctResult.Location = new RectangleF(this.CenterX + InnerMargin, this.CenterY - (2 * (TextSpacing + pctResult.Height)), pctResult.Width, pctResult.Height);
                    pctResult.Autofit = this.Project.UseNewAutofitDefaults ? Autofit.Text : Autofit.None;
                    pctResult.VerticalAlign = Zaldaren.Enums.VerticalAlign.Top;
                    pctResult.WrapText = true;
                    pctResult.Width = this.Slide.Size.Width - pctResult.Left - InnerMargin;
                }
            }
        }

        /// <summary>
        /// Sits left of center, ending InnerMargin before CenterX, in the same row as the user
        /// score values.
        /// </summary>
        private void CreateUserScoreLabelShape()
        {
            ISlide slide = this.Slide as ISlide;
            ITextBox title = ShapeFactory.CreateShape<ITextBox>(slide);
            title.PlaceholderType = PlaceholderType.Body;
            title.Text = Properties.CaptureResources.Resources.ResultSlideYourScoreText;
            title.Location = new RectangleF(this.CenterX - title.Width - InnerMargin, this.CenterY - (2 * (TextSpacing + title.Height)), title.Width, title.Height);
        }

        /// <summary>
        /// One row above the vertical center: 270 minus 20 minus a height of 20 gives 230. It
        /// stretches to InnerMargin from the right edge like the user score box.
        /// </summary>
        private void CreatePassingScoreShape()
        {
            IQuiz quiz = this.GetQuiz();
            if (quiz is not null)
            {
                IVariable pctvar = this.Slide.Project.Variables.Find(quiz.PassPctGuid);
                IVariable ptsvar = this.Slide.Project.Variables.Find(quiz.PassPointsGuid);
                if (pctvar is not null && ptsvar is not null)
                {
                    ITextBox pctResult = ShapeFactory.CreateShape<ITextBox>(this.Slide);
                    pctResult.PlaceholderType = PlaceholderType.Body;
                    pctResult.Text = string.Format(Properties.CaptureResources.Resources.ResultSlidePassingVarsTextBoxText, pctvar.Name, ptsvar.Name);
                    pctResult.Location = new RectangleF(this.CenterX + InnerMargin, this.CenterY - TextSpacing - pctResult.Height, pctResult.Width, pctResult.Height);
                    pctResult.Autofit = this.Project.UseNewAutofitDefaults ? Autofit.Text : Autofit.None;
                    pctResult.VerticalAlign = Zaldaren.Enums.VerticalAlign.Top;
                    pctResult.WrapText = true;
                    pctResult.Width = this.Slide.Size.Width - pctResult.Left - InnerMargin;
                }
            }
        }

        /// <summary>
        /// Its y works out to CenterY minus TextSpacing minus its height. With height 20 that is
        /// 270 minus 80 plus 40, which is 230, the same row as the passing score values.
        /// </summary>
        private void CreatePassingScoreLabelShape()
        {
            ISlide slide = this.Slide as ISlide;
            ITextBox passingLabel = ShapeFactory.CreateShape<ITextBox>(slide);
            passingLabel.PlaceholderType = PlaceholderType.Body;
            passingLabel.Text = Properties.CaptureResources.Resources.ResultSlidePassingScoreText;
            passingLabel.Location = new RectangleF(this.CenterX - passingLabel.Width - InnerMargin, this.CenterY - (2 * (TextSpacing + passingLabel.Height)) + passingLabel.Height + TextSpacing, passingLabel.Width, passingLabel.Height);
        }

        /// <summary>
        /// Centered horizontally, with its bottom edge TextSpacing above the slide's bottom.
        /// </summary>
        private RectangleF GetCenteredRect(IShape button)
        {
            return new RectangleF(this.CenterX - (button.Width / 2), this.Slide.Size.Height - button.Height - TextSpacing, button.Width, button.Height);
        }

        /// <summary>
        /// Survey slides get a print-results button; every other type gets a review button. Both
        /// kinds receive the same review trigger.
        /// </summary>
        private void CreateReviewShape()
        {
            ResultButtons rbtype = ResultButtons.ReviewQuiz;
            if (this.ResultSlideType == Zaldaren.Enums.ResultSlideType.Survey)
            {
                rbtype = ResultButtons.PrintResults;
            }

            ResultButtonShape button = ShapeFactory.Create<ResultButtonShape>(shape =>
                shape.Initialize(this.Slide, rbtype));
            RectangleF location = this.GetCenteredRect(button);
            button.Location = location;
            button.UserDefinedLocation = false;
            button.Triggers.Add(new ReviewQuizTrigger(button.PlainText, this.Slide.Guid));
        }

        /// <summary>
        /// The review-incorrect-only feature is added when either the review or the reset
        /// incorrect-only option is on.
        /// </summary>
        public override ISet<string> ManifestFeatureNames
        {
            get
            {
                var featureNames = base.ManifestFeatureNames;

                if (this.ReviewIncorrectQuestionsOnly || this.ResetIncorrectQuestionsOnly)
                {
                    featureNames.Add(ManifestFeatures.ReviewIncorrectOnly.FeatureName);
                }

                return featureNames;
            }
        }

        /// <summary>
        /// These three options live on the quiz. Getters return false and setters do nothing when
        /// there is no quiz. A history entry with an empty label is added on every set, even when
        /// the value does not change.
        /// </summary>
        public bool ShowCorrectIncorrectInReview
        {
            get => this.GetBooleanFromQuiz(quiz => quiz.ShowCorrectIncorrectInReview);
            set => this.SetBooleanToQuiz(
                quiz =>
                {
                    quiz.AddHistory(string.Empty);
                    quiz.ShowCorrectIncorrectInReview = value;
                });
        }

        public bool ReviewIncorrectQuestionsOnly
        {
            get => this.GetBooleanFromQuiz(quiz => quiz.ReviewIncorrectQuestionsOnly);
            set
            {
                this.SetBooleanToQuiz(
                    quiz =>
                    {
                        quiz.AddHistory(string.Empty);
                        quiz.ReviewIncorrectQuestionsOnly = value;
                    });
            }
        }

        public bool ResetIncorrectQuestionsOnly
        {
            get => this.GetBooleanFromQuiz(quiz => quiz.ResetIncorrectQuestionsOnly);
            set
            {
                this.SetBooleanToQuiz(
                    quiz =>
                    {
                        quiz.AddHistory(string.Empty);
                        quiz.ResetIncorrectQuestionsOnly = value;
                    });
            }
        }

        protected override bool ShouldLinkToNextSlide => true;

        /// <summary>
        /// Adds an EvaluateQuiz action group at the front of the slide's transition-in event. A
        /// timed quiz also marks its timer stopped and pauses it on entry, and hides it on exit. A
        /// limited attempt count registers the numeric counter variable starting at 0. Always
        /// returns null.
        /// </summary>
        public override bwInteraction GetInteractionObject(IPlayerService service, bwSlide slide,
            bwStageObject stageObj)
        {
            IQuiz quiz = this.GetQuiz();
            if (quiz is not null)
            {
                bwEvent evt = slide.FindEvent(typeof(bwEvtTransitionIn), true);
                bwActExeActionGroup evaluateQuizAction = new bwActExeActionGroup(
                    PlayerUtils.BuildPath("_player", quiz.UniqueKey, "EvaluateQuiz"));
                // An event with no actions list gets the action through AddAction; otherwise it is
                // inserted at index 0.
                if (evt.Actions is null)
                {
                    evt.AddAction(evaluateQuizAction);
                }
                else
                {
                    evt.InsertAction(0, evaluateQuizAction);
                }

                if (quiz.Timed)
                {
                    bwActAdjustVar stopTimerAction = new bwActAdjustVar(
                        PlayerUtils.BuildPath("_player", quiz.TimerStoppedVariable),
                        eVarOperator.assign,
                        eValueType.boolean,
                        "true"
                    );
                    evt.AddAction(stopTimerAction);

                    var timerPath = PlayerUtils.BuildPath("_player", quiz.TimerName);
                    var pauseTimerAction = new bwActPauseTimer(timerPath);
                    evt.AddAction(pauseTimerAction);

                    var outTransEvt = slide.FindEvent(typeof(bwEvtTransitionOut), true);
                    var hideTimerAction = new bwActHideTimer(timerPath);
                    outTransEvt.AddAction(hideTimerAction);
                }

                if (this.QuizAttempts != InteractionAttempts.Unlimited)
                {
                    service.Content.AddVariable(this.RetryAttemptsVar, eVarType.num, "0", true);
                }
            }

            return null;
        }

        /// <summary>
        /// OnSlideBaseWrite builds its path from the same name, so the counter it increments and
        /// tests is the variable registered in GetInteractionObject.
        /// </summary>
        private string RetryAttemptsVar => this.UniqueKey + "_attempts";

        /// <summary>
        /// Only when attempts are limited. For every retry button the counter is increased by 1 at
        /// the start of its release event. The button's timeline show action is moved into an
        /// if-then that runs only while the counter is below the limit. With a limit of 3, the show
        /// is skipped once the counter reaches 3.
        /// </summary>
        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            if (this.QuizAttempts != InteractionAttempts.Unlimited)
            {
                foreach (IShape retryButton in this.GetButtonsWithAction(Zaldaren.Design.Triggers.Action.ResetQuizSL))
                {
                    // if the retry trigger should be disabled when the max number attempts is reached,
                    // increment the retryAttempts trigger when it gets clicked
                    bwStageObject buttonStageObject = slideBase.FindObject(retryButton.UniqueKey);
                    if (buttonStageObject is not null)
                    {
                        bwEvent releaseEvt = buttonStageObject.FindEvent(typeof(bwEvtRelease), true);
                        if (releaseEvt is not null)
                        {
                            bwActAdjustVar incrementRetryAttemptsVar = new bwActAdjustVar(
                                PlayerUtils.BuildPath("_player", this.RetryAttemptsVar),
                                eVarOperator.add,
                                eValueType.num,
                                "1");
                            releaseEvt.InsertAction(0, incrementRetryAttemptsVar);
                        }
                    }

                    // Returns null when no player layer's Id matches the button's slide key; the
                    // show action is then left as it is.
                    bwSlideBase slideEvents = this.GetBwSlideFromSlide(retryButton.Slide, slideBase);
                    if (slideEvents is not null)
                    {
                        bwActShow showAction = this.GetShowActionForButton(retryButton, slideEvents, out bwEvent actionEvent);

                        // if there is an show action then wrap it in an if retryAttempts less than max attempts
                        if (showAction is not null)
                        {
                            // The enum's integer value is used as the numeric limit.
                            string maxAttempts = ((int)this.quizAttempts).ToString();
                            string retryAttemptsVar = PlayerUtils.BuildPath("_player", this.RetryAttemptsVar);

                            var ifthen = new bwActIfThen(new bwCompare(eCompareOp.lt, retryAttemptsVar, eValueType.var, maxAttempts, eValueType.num));             
                            ifthen.AddThenAction(showAction);

                            actionEvent.Actions.Actions.Remove(showAction);
                            actionEvent.AddAction(ifthen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The slide must be an ISlide for the scan. A shape appears once for each matching
        /// trigger, so a shape with two such triggers is listed twice.
        /// </summary>
        private List<IShape> GetButtonsWithAction(Zaldaren.Design.Triggers.Action action)
        {
            return (this.Slide as ISlide).GetAllShapesAcrossStatesAndLayers()
                .SelectMany((IShape shape) => shape.Triggers, (IShape shape, ITriggerBase trigger) => new { shape, trigger })
                .Where(a => a.trigger.Data.Action == action)
                .Select(a => a.shape)
                .ToList();
        }

        private bwSlideBase GetBwSlideFromSlide(ISlideBase slide, bwSlideBase rootSlide)
        {
            return (rootSlide as bwSlide).SlideLayers
                .FirstOrDefault(ss => ss.Id == slide.UniqueKey);
        }

        /// <summary>
        /// Returns the first show action in any timeline event whose object reference is the
        /// button's unique key, and that event through the out parameter; otherwise both are null.
        /// </summary>
        private bwActShow GetShowActionForButton(IShape button, bwSlideBase slide, out bwEvent actionEvent)
        {
            foreach (bwEvtTimeline item in slide.Timeline.Events)
            {
                foreach (bwAction action in item.Actions.Actions)
                {
                    if (action is bwActShow showAction && showAction.ObjectRef != null && showAction.ObjectRef.Value == button.UniqueKey)
                    {
                        actionEvent = item;
                        return showAction;
                    }
                }
            }

            actionEvent = null;
            return null;
        }

        private Story Story => this.Project as Story;

        /// <summary>
        /// The variable change is forwarded to the quiz found among all quizzes, if any.
        /// </summary>
        public override void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
            base.UpdateVariable(oldVariable, newVariable);
            this.GetQuizFromAllQuizzes()?.UpdateVariable(oldVariable, newVariable);
        }

        /// <summary>
        /// Remaps the four stored layer and trigger Guids first; the else-if chain changes at most
        /// one of them. The rest runs only when this interaction itself receives the new Guid. A
        /// carried quiz is then registered under a fresh Guid, tied to this slide and marked
        /// Pasted.
        /// </summary>
        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            base.UpdateGuids(e);

            if (e.OldGuid == this.successLayerGuid)
            {
                this.successLayerGuid = e.NewGuid;
            }
            else if (e.OldGuid == this.failureLayerGuid)
            {
                this.failureLayerGuid = e.NewGuid;
            }
            else if (e.OldGuid == this.successtriggerguid)
            {
                this.successtriggerguid = e.NewGuid;
            }
            else if (e.OldGuid == this.failuretriggerguid)
            {
                this.failuretriggerguid = e.NewGuid;
            }

            if (e.NewGuid == this.Guid)
            {
                ISlideBase slide = this.Slide;
                if (this.serializedquiz is not null && slide is not null)
                {
                    Guid origGuid = this.serializedquiz.Guid;
                    this.serializedquiz.ResultSlideGuid = slide.Guid;
                    this.serializedquiz.Guid = Guid.NewGuid();
                    this.quizguid = this.serializedquiz.Guid;
                    this.Story.QuizManager.AddQuiz(this.serializedquiz);
                    this.Source = ResultsInteractionSource.Pasted;

                    // Variable Guids are captured before EnsureVariables, so triggers can be
                    // remapped from these old Guids to whatever Guids the quiz holds afterward.
                    Guid ScorePointsGuid = this.serializedquiz.ScorePointsGuid;
                    Guid ScorePctGuid = this.serializedquiz.ScorePctGuid;
                    Guid PassPointsGuid = this.serializedquiz.PassPointsGuid;
                    Guid PassPctGuid = this.serializedquiz.PassPctGuid;
                    Guid PassedGuid = this.serializedquiz.PassedGuid;
                    Guid PassedQuizzesGuid = this.serializedquiz.PassedQuizzesGuid;
                    Guid FailedQuizzesGuid = this.serializedquiz.FailedQuizzesGuid;
                    Guid TotalQuizzesGuid = this.serializedquiz.TotalQuizzesGuid;

                    bool isPasted = false;

                    // Search all quizzes to see if this quiz has been pasted before
                    // this is to determine if original quiz exists
                    if (!this.Slide.AdditionalProperties.Contains("oldprojguid") || this.Slide.AdditionalProperties["oldprojguid"].Equals(this.Slide.Project.Guid))
                    {
                        foreach (Zaldaren.Design.Publish.IQuiz oldQuiz in this.Story.QuizManager.GetQuizzes())
                        {
                            if (oldQuiz.Guid == origGuid)
                            {
                                isPasted = true;
                                break;
                            }
                        }
                    }

                    if (isPasted)
                    {
                        // Each old variable Guid in the slide's triggers is replaced by the
                        // corresponding Guid now on the quiz.
                        this.serializedquiz.EnsureVariables(this.Story, true);
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(ScorePointsGuid, this.serializedquiz.ScorePointsGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(ScorePctGuid, this.serializedquiz.ScorePctGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(PassPointsGuid, this.serializedquiz.PassPointsGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(PassPctGuid, this.serializedquiz.PassPctGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(PassedGuid, this.serializedquiz.PassedGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(PassedQuizzesGuid, this.serializedquiz.PassedQuizzesGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(FailedQuizzesGuid, this.serializedquiz.FailedQuizzesGuid));
                        slide.Triggers.UpdateGuids(
                            new GuidChangedEventArgs(TotalQuizzesGuid, this.serializedquiz.TotalQuizzesGuid));

                        IVariable scorePtsVar = this.Project.Variables.Find(this.serializedquiz.ScorePointsGuid);
                        IVariable scorePctVar = this.Project.Variables.Find(this.serializedquiz.ScorePctGuid);
                        IVariable passPtsVar = this.Project.Variables.Find(this.serializedquiz.PassPointsGuid);
                        IVariable passPctVar = this.Project.Variables.Find(this.serializedquiz.PassPctGuid);
                        IVariable passedVar = this.Project.Variables.Find(this.serializedquiz.PassedGuid);
                        IVariable passedQuizzesVar = this.Project.Variables.Find(this.serializedquiz.PassedQuizzesGuid);
                        IVariable failedQuizzesVar = this.Project.Variables.Find(this.serializedquiz.FailedQuizzesGuid);
                        IVariable totalQuizzesVar = this.Project.Variables.Find(this.serializedquiz.TotalQuizzesGuid);

                        // References in every shape across states and layers are renamed from the
                        // names captured at copy time to the current variable names.
                        foreach (IShape shape in (this.Slide as ISlide).GetAllShapesAcrossStatesAndLayers())
                        {
                            if (scorePtsVar is not null)
                            {
                                shape.RenameVariable(scorePtsVar, this.scorePointsVarName, scorePtsVar.Name);
                            }

                            if (scorePctVar is not null)
                            {
                                shape.RenameVariable(scorePctVar, this.scorePctVarName, scorePctVar.Name);
                            }

                            if (passPtsVar is not null)
                            {
                                shape.RenameVariable(passPtsVar, this.passPointsVarName, passPtsVar.Name);
                            }

                            if (passPctVar is not null)
                            {
                                shape.RenameVariable(passPctVar, this.passPctVarName, passPctVar.Name);
                            }

                            if (passedVar is not null)
                            {
                                shape.RenameVariable(passedVar, this.passedVarName, passedVar.Name);
                            }

                            if (passedQuizzesVar is not null)
                            {
                                shape.RenameVariable(passedQuizzesVar, this.passedQuizzesVarName, passedQuizzesVar.Name);
                            }

                            if (failedQuizzesVar is not null)
                            {
                                shape.RenameVariable(failedQuizzesVar, this.failedQuizzesVarName, failedQuizzesVar.Name);
                            }

                            if (totalQuizzesVar is not null)
                            {
                                shape.RenameVariable(totalQuizzesVar, this.totalQuizzesVarName, totalQuizzesVar.Name);
                            }
                        }
                    }

                    // Cleared so a later Guid change does not register the same quiz again.
                    this.serializedquiz = null;
                }

                // The quiz registered above is found here as well, so it receives another new Guid
                // before base.UpdateGuids runs again.
                IQuiz quiz = this.Story.QuizManager.GetAllQuizzes()
                    .FirstOrDefault(q => q.Guid == this.quizguid);
                if (quiz is not null)
                {
                    quiz.ResultSlideGuid = this.Slide.Guid;
                    quiz.Guid = Guid.NewGuid();
                    this.quizguid = quiz.Guid;
                    base.UpdateGuids(e);
                }
            }
        }

        /// <summary>
        /// A quiz gets a unique name in the current project and rebuilt show-layer triggers. Retry
        /// jumps are pointed at its first slide; with no old target passed, every jump found is
        /// overwritten. Analytics are reported only for a paste, not an import.
        /// </summary>
        public override void OnSlidePasted(bool isImport)
        {
            base.OnSlidePasted(isImport);

            IQuiz quiz = this.GetQuiz();
            if (quiz is not null)
            {
                quiz.EnsureUniqueName(ProjectProvider.Current);
                this.UpdateShowLayerTriggers();
                this.UpdateResetTrigger(quiz.GetFirstSlideInQuiz()?.Guid, null);
                quiz.UpdatePropertyPaths(this.Project);
            }

            if (!isImport)
            {
                this.ReportResultSlideInsertion();
            }
        }

        /// <summary>
        /// Sends one analytics event carrying the slide's source and result type.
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
        /// Registers the quiz held since removal and restores its removed variables; the held
        /// reference is cleared in every case.
        /// </summary>
        protected override void OnSlideAdded(ISlideBase slide)
        {
            base.OnSlideAdded(slide);
            if (this.quizwhenremoved is not null)
            {
                this.Story.QuizManager.AddQuiz(this.quizwhenremoved);
                this.quizwhenremoved.RestoreRemovedVariables();
            }

            this.quizwhenremoved = null;
        }

        /// <summary>
        /// Skipped while the slide is being disposed; otherwise the quiz is removed and kept for
        /// OnSlideAdded.
        /// </summary>
        protected override void OnSlideRemoved(ISlideBase slide)
        {
            base.OnSlideRemoved(slide);

            if (!slide.IsDisposing)
            {
                this.quizwhenremoved = this.GetQuizFromAllQuizzes();
                this.quizwhenremoved?.RemoveQuiz();
            }
        }

        /// <summary>
        /// For each retry button the last specific jump-to-slide trigger is used. When
        /// oldFirstSlide is given, a trigger aimed somewhere else is left alone. Example with old A
        /// and new B: A becomes B, Empty becomes B, and C is kept. A null new slide sets
        /// Guid.Empty.
        /// </summary>
        public void UpdateResetTrigger(Guid? newFirstSlide, Guid? oldFirstSlide)
        {
            foreach (IShape retryButton in this.GetButtonsWithAction(Zaldaren.Design.Triggers.Action.ResetQuizSL))
            {
                ITriggerBase startQuizTrigger = null;
                foreach (ITriggerBase item in retryButton.Triggers)
                {
                    if (item.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide && item.Data.ActionSubType == ActionSubType.Specific)
                    {
                        startQuizTrigger = item;
                    }
                }

                if (startQuizTrigger is not null)
                {
                    if (oldFirstSlide is not null && startQuizTrigger.Data.JumpToSlideGuid != Guid.Empty && startQuizTrigger.Data.JumpToSlideGuid != oldFirstSlide)
                    {
                        continue;
                    }

                    startQuizTrigger.Data.JumpToSlideGuid = newFirstSlide ?? Guid.Empty;
                    this.Project.NotifyTriggerChanged(startQuizTrigger);
                }
            }
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            // The quiz Guid, attempts, type, layer and trigger Guids and source are always
            // written.
            XElement element = base.CreateXElement(writer);

            element.Add(
                new XAttribute("quizG", this.quizguid),
                EnumValue.ToXAttribute("attempts", this.quizAttempts),
                EnumValue.ToXAttribute("type", this.type),
                new XElement("success",
                    new XAttribute("trigG", this.successtriggerguid),
                    new XAttribute("g", this.successLayerGuid)
                ),
                new XElement("failure",
                    new XAttribute("trigG", this.failuretriggerguid),
                    new XAttribute("g", this.failureLayerGuid)
                ),
                new XElement("source", this.source)
            );

            // The quiz and its variable names are written only for the clipboard, so a pasted
            // slide can recreate them.
            if ((writer.Context.State & Zaldaren.Package.ModelWriterContextState.Clipboard) != 0)
            {
                // GetQuiz with false never creates a quiz during a write; a carried quiz is used
                // when no live one is registered.
                IQuiz quiz = this.GetQuiz(false) ?? this.serializedquiz;
                if (quiz is not null)
                {
                    element.Add(
                        new XElement(
                            "serializedQuiz",
                            ((IXElementCreator) quiz).CreateXElement(writer, null)));

                    this.SerializeQuizVariableNames(element, quiz);
                }
            }

            return element;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The Guids, attempts and type are always written; the quiz and its variable names are
            // added only when cloning.
            base.GetObjectData(info, context);

            info.AddValue("quizguid", this.quizguid);
            info.AddValue("successtriggerguid", this.successtriggerguid);
            info.AddValue("failuretriggerguid", this.failuretriggerguid);
            info.AddValue("failureguid", this.failureLayerGuid);
            info.AddValue("successguid", this.successLayerGuid);
            info.AddValue("quizAttempts", this.quizAttempts);
            info.AddValue("resultType", this.type);

            if ((context.State & StreamingContextStates.Clone) > 0)
            {
                // The live quiz is preferred; the carried quiz is written only when none is
                // registered.
                IQuiz quiz = this.GetQuiz(false);
                if (quiz is not null)
                {
                    info.AddValue("quiz", quiz);
                    this.SerializeQuizVariableNames(info, quiz);
                }
                else
                {
                    if (this.serializedquiz is not null)
                    {
                        info.AddValue("quiz", this.serializedquiz);
                        this.SerializeQuizVariableNames(info, this.serializedquiz);
                    }
                }
            }
        }

        /// <summary>
        /// Writes under the LowerCase keys. A variable that cannot be found is omitted, so reading
        /// leaves that field at its empty-string default.
        /// </summary>
        private void SerializeQuizVariableNames(SerializationInfo info, IQuiz quiz)
        {
            IVariable scorePointsVar = this.Project.Variables.Find(quiz.ScorePointsGuid);
            if (scorePointsVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.ScorePointsVarName, scorePointsVar.Name);
            }

            IVariable scorePctVar = this.Project.Variables.Find(quiz.ScorePctGuid);
            if (scorePctVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.ScorePctVarName, scorePctVar.Name);
            }

            IVariable passPointsVar = this.Project.Variables.Find(quiz.PassPointsGuid);
            if (passPointsVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.PassPointsVarName, passPointsVar.Name);
            }

            IVariable passPctVar = this.Project.Variables.Find(quiz.PassPctGuid);
            if (passPctVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.PassPctVarName, passPctVar.Name);
            }

            IVariable passedVar = this.Project.Variables.Find(quiz.PassedGuid);
            if (passedVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.PassedVarName, passedVar.Name);
            }

            IVariable passedQuizzesVar = this.Project.Variables.Find(quiz.PassedQuizzesGuid);
            if (passedQuizzesVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.PassedQuizzesVarName, passedQuizzesVar.Name);
            }

            IVariable failedQuizzesVar = this.Project.Variables.Find(quiz.FailedQuizzesGuid);
            if (failedQuizzesVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.FailedQuizzesVarName, failedQuizzesVar.Name);
            }

            IVariable totalQuizzesVar = this.Project.Variables.Find(quiz.TotalQuizzesGuid);
            if (totalQuizzesVar is not null)
            {
                info.AddValue(QuizVariableNameConstants.LowerCase.TotalQuizzesVarName, totalQuizzesVar.Name);
            }
        }

        /// <summary>
        /// Writes one quizVarNames child. The first four attributes use the CamelCase names, the
        /// other four the LowerCase names, and missing variables are left out.
        /// </summary>
        private void SerializeQuizVariableNames(XElement xelement, IQuiz quiz)
        {
            XElement quizVarNames = new XElement("quizVarNames");

            IVariable scorePointsVar = this.Project.Variables.Find(quiz.ScorePointsGuid);
            if (scorePointsVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.CamelCase.ScorePtsVarName,
                    scorePointsVar.Name));
            }

            IVariable scorePctVar = this.Project.Variables.Find(quiz.ScorePctGuid);
            if (scorePctVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.CamelCase.ScorePctVarName, scorePctVar.Name));
            }

            IVariable passedPointsVar = this.Project.Variables.Find(quiz.PassPointsGuid);
            if (passedPointsVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.CamelCase.PassPtsVarName,
                    passedPointsVar.Name));
            }

            IVariable passedPctVar = this.Project.Variables.Find(quiz.PassPctGuid);
            if (passedPctVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.CamelCase.PassPctVarName, passedPctVar.Name));
            }

            IVariable passedVar = this.Project.Variables.Find(quiz.PassedGuid);
            if (passedVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.LowerCase.PassedVarName, passedVar.Name));
            }

            IVariable passedQuizzesVar = this.Project.Variables.Find(quiz.PassedQuizzesGuid);
            if (passedQuizzesVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.LowerCase.PassedQuizzesVarName, passedQuizzesVar.Name));
            }

            IVariable failedQuizzesVar = this.Project.Variables.Find(quiz.FailedQuizzesGuid);
            if (failedQuizzesVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.LowerCase.FailedQuizzesVarName, failedQuizzesVar.Name));
            }

            IVariable totalQuizzesVar = this.Project.Variables.Find(quiz.TotalQuizzesGuid);
            if (totalQuizzesVar is not null)
            {
                quizVarNames.Add(new XAttribute(QuizVariableNameConstants.LowerCase.TotalQuizzesVarName, totalQuizzesVar.Name));
            }

            xelement.Add(quizVarNames);
        }

        /// <summary>
        /// Called once per entry; returns true as soon as the base or one of these keys consumes
        /// it, and false for an unknown entry. Only the LowerCase variable-name keys are read here.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, "quizguid", ref this.quizguid))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, "successtriggerguid", ref this.successtriggerguid))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, "failuretriggerguid", ref this.failuretriggerguid))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, "successguid", ref this.successLayerGuid))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, "failureguid", ref this.failureLayerGuid))
            {
                return true;
            }

            object obj;
            // A quiz entry is stored as the carried quiz for UpdateGuids to register later.
            if ((obj = Serialization.GetValue(entry, "quiz")) is not null)
            {
                this.serializedquiz = (IQuiz) obj;
                return true;
            }
            
            if ((obj = Serialization.GetValue(entry, "quizAttempts")) is not null)
            {
                this.quizAttempts = (InteractionAttempts)obj;
                return true;
            }

            if ((obj = Serialization.GetValue(entry, "resultType")) is not null)
            {
                this.type = (Zaldaren.Enums.ResultSlideType)obj;
                return true;
            }

            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.ScorePointsVarName,
                    ref this.scorePointsVarName))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.ScorePctVarName,
                    ref this.scorePctVarName))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.PassPointsVarName,
                    ref this.passPointsVarName))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.PassPctVarName,
                    ref this.passPctVarName))
            {
                return true;
            }
            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.PassedVarName,
                    ref this.passedVarName))
            {
                return true;
            }
            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.PassedQuizzesVarName,
                    ref this.passedQuizzesVarName))
            {
                return true;
            }
            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.FailedQuizzesVarName,
                    ref this.failedQuizzesVarName))
            {
                return true;
            }
            if (Serialization.GetString(entry, c, QuizVariableNameConstants.LowerCase.TotalQuizzesVarName,
                    ref this.totalQuizzesVarName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// False when there is no quiz; otherwise the value read from the quiz.
        /// </summary>
        private bool GetBooleanFromQuiz(Func<IQuiz, bool> getterFunc)
        {
            var quiz = this.GetQuiz();
            return quiz is not null && getterFunc(quiz);
        }

        /// <summary>
        /// The setter runs only when a quiz exists.
        /// </summary>
        private void SetBooleanToQuiz(Action<IQuiz> setterFunc)
        {
            var quiz = this.GetQuiz();
            if (quiz is not null)
            {
                setterFunc(quiz);
            }
        }
    }
}
