/*
 * Collects the settings of one interaction as schema-named values with defaults. These cover
 * feedback, scoring and branching modes, point values, GUID links to feedback and header shapes,
 * attempts, shuffling, playback and submission modes, and a shortcut key. Two settings are child
 * elements instead of values: a start-tip text leaf and the list of GUIDs excluded from the quiz.
 * Point defaults come from InteractionBaseShapeModel.Defaults, so changing those constants changes
 * the values of a newly built element. The GUID links start as Guid.Empty, except InteractionId,
 * which gets a new GUID on every construction.
 */
using System;
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using System.Windows.Forms;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [ChildElementInfo(typeof(InteractionShapePropertiesStartTipTextModel))]
    [ChildElementInfo(typeof(InteractionShapeExcludeFromQuizIdListModel))]
    [Schema("intrProps")]
    public sealed class InteractionShapePropertiesModel : ModelCompositeElement
    {
        [Schema("feedbk")]
        public EnumValue<InteractionFeedbackType> FeedbackType { get; set; } = InteractionFeedbackType.ByInteraction;

        [Schema("score")]
        public EnumValue<InteractionScoreType> ScoreType { get; set; } = InteractionScoreType.ByInteraction;

        [Schema("branch")]
        public EnumValue<InteractionBranchType> BranchType { get; set; } = InteractionBranchType.None;

        /// <summary>
        /// Defaults to 10 here and 0 for IncorrectPoints, both read from the base shape's Defaults
        /// class when the element is constructed.
        /// </summary>
        [Schema("corPts")]
        public Int32Value CorrectPoints { get; set; } = InteractionBaseShapeModel.Defaults.CorrectPoints;

        [Schema("incPts")]
        public Int32Value IncorrectPoints { get; set; } = InteractionBaseShapeModel.Defaults.IncorrectPoints;

        /// <summary>
        /// Each feedback link starts as Guid.Empty, and the Show flags below are separate
        /// properties, so a link can be set while its feedback is switched off.
        /// </summary>
        [Schema("incFbG")]
        public GuidValue IncorrectFeedbackGuid { get; set; } = Guid.Empty;

        [Schema("corFbG")]
        public GuidValue CorrectFeedbackGuid { get; set; } = Guid.Empty;

        [Schema("thankFbG")]
        public GuidValue ThankYouFeedbackGuid { get; set; } = Guid.Empty;

        [Schema("tryFbG")]
        public GuidValue TryAgainFeedbackGuid { get; set; } = Guid.Empty;

        [Schema("showCorFb")]
        public BooleanValue ShowCorrectFeedback { get; set; } = true;

        [Schema("showIncFb")]
        public BooleanValue ShowIncorrectFeedback { get; set; } = true;

        [Schema("showTryFb")]
        public BooleanValue ShowTryAgainFeedback { get; set; } = true;

        [Schema("shuffle")]
        public BooleanValue Shuffle { get; set; } = false;

        [Schema("attempts")]
        public EnumValue<InteractionAttempts> Attempts { get; set; } = InteractionAttempts.One;

        [Schema("skip")]
        public BooleanValue UserMaySkip { get; set; } = false;

        [Schema("resultFbG")]
        public GuidValue ResultsFeedbackGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Initialized with Guid.NewGuid for each new instance, so two properties elements built
        /// independently get different ids unless one is assigned.
        /// </summary>
        [Schema("intrG")]
        public GuidValue InteractionId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Defaults to 10 and is a plain Int32Value; nothing in this class bounds it, so zero or
        /// negative values are not rejected here.
        /// </summary>
        [Schema("max")]
        public Int32Value MaxChoices { get; set; } = 10;

        [Schema("playBk")]
        public EnumValue<InteractionPlaybackType> PlaybackType { get; set; } = InteractionPlaybackType.Interactive;

        [Schema("defFb")]
        public BooleanValue ShowDefaultFeedback { get; set; } = true;

        [Schema("titleBoxG")]
        public GuidValue TitleBoxGuid { get; set; } = Guid.Empty;

        [Schema("prevBtnG")]
        public GuidValue PreviousButtonGuid { get; set; } = Guid.Empty;

        [Schema("nextBtnG")]
        public GuidValue NextButtonGuid { get; set; } = Guid.Empty;

        [Schema("showTip")]
        public BooleanValue ShowStartTip { get; set; } = true;

        [Schema("sndG")]
        public GuidValue SoundGuid { get; set; } = Guid.Empty;

        [Schema("reviewFbG")]
        public GuidValue ReviewFeedbackGuid { get; set; } = Guid.Empty;

        [Schema("subm")]
        public EnumValue<InteractionSubmissionType> SubmissionType { get; set; } = InteractionSubmissionType.Player;

        /// <summary>
        /// The tip text lives in a child element, separate from the ShowStartTip flag, which
        /// defaults to true.
        /// </summary>
        public InteractionShapePropertiesStartTipTextModel StartTipText
        {
            get => GetElement<InteractionShapePropertiesStartTipTextModel>();
            set => SetElement(value);
        }

        [Schema("mediaG")]
        public GuidValue MediaGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Reached by child type; the list converts to and from List&lt;Guid&gt; as
        /// InteractionShapeExcludeFromQuizIdListModel defines, and assigning a List&lt;Guid&gt;
        /// builds a new list element.
        /// </summary>
        public InteractionShapeExcludeFromQuizIdListModel ExcludeFromQuizIds
        {
            get => GetElement<InteractionShapeExcludeFromQuizIdListModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Uses the Windows Forms Keys enum, so the stored value can combine a key code with
        /// modifier flags; None, the default, sets no shortcut.
        /// </summary>
        [Schema("keys")]
        public EnumValue<Keys> ShortcutKeys { get; set; } = Keys.None;

        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionShapePropertiesModel>(deep);
    }

    /// <summary>
    /// A text leaf given the schema name tipText so the start tip is stored apart from other text
    /// children.
    /// </summary>
    [Schema("tipText")]
    public sealed class InteractionShapePropertiesStartTipTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<InteractionShapePropertiesStartTipTextModel>(deep);
    }
}
