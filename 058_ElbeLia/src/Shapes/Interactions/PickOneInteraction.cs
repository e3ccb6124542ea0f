using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
namespace ElbeLia.Shapes.Interactions {

    using Zaldaren.Design;
    using ElbeLia.Quiz;
    using ElbeLia.Properties;

    /// <summary>
    /// The PickOneInteraction shape.
    /// </summary>
    [global::System.Serializable]
    public sealed class PickOneInteraction : MultipleChoiceInteraction, IPickOneInteractionShape {

        #region Public Constants

        /// <summary>
        /// Element name this shape is written under in the project XML; changing it would stop
        /// saved files from loading back into this class.
        /// </summary>
        public const string LocalName = "pickOneIntr";

        #endregion Public Constants

        #region Protected Properties

        /// <summary>
        /// Returns LocalName so writing and reading use the same element name.
        /// </summary>
        protected override global::System.Xml.Linq.XName XName {
            get {
                return LocalName;
            }
        }

        #endregion Protected Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the PickOneInteraction class.
        /// </summary>
        public PickOneInteraction() {
        }

        /// <summary>
        /// Initializes a new instance of the PickOneInteraction class.
        /// </summary>
        public PickOneInteraction(PickOneInteraction other, CopyOptions copyOptions) : base(other, copyOptions) {
        }

        /// <summary>
        /// Initializes a new instance of the PickOneInteraction class.
        /// <param name="xelement">The XML element.</param>
        /// <param name="context">The initial context.</param>
        /// </summary>
        public PickOneInteraction(global::System.Xml.Linq.XElement xelement, global::Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context) {
        }

        /// <summary>
        /// Initializes a new instance of the PickOneInteraction class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        PickOneInteraction(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Gets the default name.
        /// </summary>
        protected override string DefaultName {
            // Localized name given to a newly added pick-one question before the author renames
            // it.
            get { return CaptureResources.Resources.DefaultNamePickOne; }
        }

        /// <summary>
        /// Get the Interaction Type Id (Needed by Reporting Data for Saving)
        /// </summary>
        protected override string InteractionTypeId {
            // Fixed, untranslated id saved with reporting data, so it must stay the same across
            // languages and releases.
            get { return "Pick One"; }
        }

        /// <summary>
        /// Public type tag that the player and reporting use to tell pick-one from the other
        /// interactions.
        /// </summary>
        public override InteractionType InteractionType {
            get {
                return InteractionType.PickOne;
            }
        }

        #endregion Protected Methods
    }
}
