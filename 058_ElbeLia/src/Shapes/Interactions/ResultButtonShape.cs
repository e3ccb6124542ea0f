using Zaldaren;
namespace ElbeLia.Shapes.Interactions {

    using Zaldaren.Design;
    using Zaldaren.Design.Publish.Player;
    using ElbeLia.Shapes.Simple.Buttons;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Globalization;
    using Zaldaren.Attributes;
    using Zaldaren.Enums;
    using Zaldaren.Player;

    using System;
    using System.Xml.Linq;
    using System.Runtime.Serialization;
    using Zaldaren.Translation;

    /// <summary>
    /// The ResultButtonShape shape.
    /// </summary>
    [global::System.Serializable]
    public sealed class ResultButtonShape : StringTableButtonShape, IResultButtonShape {

        #region Private Fields

        /// <summary>
        /// The type of Result Button.
        /// </summary>
        ResultButtons resultButtonType;

        #endregion Private Fields

        #region Public Constants

        public const string LocalName = "rsltBtn";

        #endregion Public Constants

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the ResultButtonShape class.
        /// </summary>
        public ResultButtonShape() {
        }

        /// <summary>
        /// Initializes a new instance of the ResultButtonShape class.
        /// <param name="other">The other StringTableButtonShape.</param>
        /// <param name="copyOptions">Copy options</param>
        /// </summary>
        public ResultButtonShape(ResultButtonShape other,CopyOptions copyOptions) : base(other,copyOptions) {
            // The button type is copied by hand because the base copy does not know about it.
            this.resultButtonType = other.resultButtonType;
        }

        #endregion Public Constructors

        #region Protected Properties

        protected override XName XName {
            get {
                return LocalName;
            }
        }

        #endregion Protected Properties

        #region Publish Methods

        /// <summary>
        /// Initilize with a slide and a button type.
        /// </summary>
        public void Initialize(ISlideBase slide, ResultButtons buttonType) {

            // The type is set before base initialization, in case that step already reads the
            // caption through ResultButtonType.
            this.resultButtonType = buttonType;
            base.Initialize(slide);
        }

        #endregion Publish Methods

        #region Private Methods

        /// <summary>
        /// Gets the result button type.
        /// </summary>
        public ResultButtons ResultButtonType {
            // When the slide is a shape state of a result button, the type comes from that owning
            // shape, so the state's caption stays in step with its shape.
            get {
                // try the shape states.
                if (this.Slide is IShapeState shapeState && shapeState.Shape is IResultButtonShape resultButtonShape) {
                    return resultButtonShape.ResultButtonType;
                }

                // Falls back to the stored field when the button is not inside such a shape state.
                return this.resultButtonType;
            }
        }

        #endregion Private Methods

        #region DataInterface Methods

        /// <summary>
        /// Get the plain text from the string table.
        /// </summary>
        protected override string GetStringTablePlainText() {

            // Captions come from the player string table, not from text saved on the shape.
            IPlayerData playerdata = ProjectProvider.Current.PlayerData;

            // With no player data the caption is empty; no error is raised.
            if(playerdata is not null) {

                var attr = ResultButtonsAttribute.GetResultButton(this.ResultButtonType);

                // The button type maps through its attribute to a player string key, so each type
                // must carry a ResultButtonsAttribute.
                return playerdata.GetKnownString(attr.PlayerString);
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the plain text from the string table for the passed in language.
        /// </summary>
        protected override string GetStringTablePlainTextForLanguage(ILanguage language) {

            // Uses the resolved type, so shape states follow their owning button.
            return GetResultButtonTextForLanguage(language, this.ResultButtonType);
        }

        /// <summary>
        /// Same lookup as above but for one language; it also returns empty when there is no player
        /// data.
        /// </summary>
        private static string GetResultButtonTextForLanguage(ILanguage language, ResultButtons buttonType) {

            IPlayerData playerdata = ProjectProvider.Current.PlayerData;

            if(playerdata is not null) {
                var attr = ResultButtonsAttribute.GetResultButton(buttonType);

                return playerdata.GetKnownStringForLanguage(language, attr.PlayerString);
            }

            return string.Empty;
        }

        #endregion DataInterface methods

        #region Read/Write Methods

        public ResultButtonShape(XElement xelement, IXContext context) : base(xelement, context) {
        }

        ResultButtonShape(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer) {

            XElement xelement = base.CreateXElement(writer);

            // add the button type.
            xelement.Add(EnumValue.ToXAttribute<ResultButtons>("btnType", this.resultButtonType));

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context) {

            base.ReadXElement(xelement, context);
            // Reads after the base so the button type is set on top of the base fields; the
            // attribute is named "btnType" on both write and read.
            resultButtonType = XObjectExtensions.Attribute<ResultButtons>(xelement, "btnType");
        }
        #endregion Read/Write Methods

        #region ISerializable methods
        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo to populate with data</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            // The key "resultbuttontype" must match the one read back in SetObjectData.
            info.AddValue("resultbuttontype", this.resultButtonType);
        }


        /// <summary>
        /// Sets the serialized value of the specified object.
        /// </summary>
        /// <param name="entry">The serialized object to be set</param>
        /// <param name="c">The format converter.</param>
        /// <param name="context">The destination for this serialization.</param>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context) {

            // The base gets the first chance at each entry; only entries it does not take are
            // checked against the button type key.
            if (base.SetObjectData(entry, c, context)) {
                return true;
            }

            object value;
            if ( (value = Serialization.GetValue(entry, "resultbuttontype")) != null) {
                this.resultButtonType = (ResultButtons)value;
                return true;
            }
            // Returning false marks the entry as not recognized by this class.
            return false;
        }
        #endregion ISerializable
    }
}
