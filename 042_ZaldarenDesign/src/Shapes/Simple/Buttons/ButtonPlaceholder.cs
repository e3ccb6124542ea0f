/*
 * Acts as a button that stands in for a slide layout's button placeholder. Its text defaults
 * (font, color, alignment, spacing and style) live in a PlaceholderDefaults object, and the
 * overridden Default* members read and write through it. The explicit IPlaceholderBaseProperties
 * members expose the plain ButtonShape values beneath those overrides. The defaults object is made
 * in the constructor, copied in the copy constructor, or read from XML or binary serialization,
 * and each path points its BaseProperties back at this shape. On a state slide owned by another
 * button placeholder, Defaults returns the owner's set, so all states of one button share it.
 */
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Buttons {

    /// <summary>
    /// Binary serialization uses the private constructor and GetObjectData, which store the
    /// defaults object under the key "defaults" next to the base data.
    /// </summary>
    [Serializable]
    public sealed class ButtonPlaceholder : ButtonShape, IButtonPlaceholder {
        //-------------------------------------------------------------------------------------------/
        #region [ Declarations ]

        public const string LocalName = "btnPh";

        #endregion
        //-------------------------------------------------------------------------------------------/
        #region [ Properties ]

        protected override System.Xml.Linq.XName XName => LocalName;

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Defaults ]

        private PlaceholderDefaults defaults;

        /// <summary>
        /// A state shape reads the defaults of the button placeholder that owns its state slide, so
        /// every state of that button reads and writes one shared set. Any other shape uses its own
        /// field, which is created here if it is still null.
        /// </summary>
        public IPlaceholderDefaults Defaults {
            get {

                if (this.Slide is IShapeState state && state.ShapeStates.Shape is IButtonPlaceholder placeholder) {
                    return placeholder.Defaults;
                }

                return
                    defaults ?? (defaults = CreateDefaults());
            }
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Methods ]

        public override bool SupportsStates =>
            Zaldaren.Design.UI.SlideLayers.SlideLayerType.FeedbackMaster != Zaldaren.Design.UI.SlideLayers.SlideLayerHelper.GetType(Slide);



        /// <summary>
        /// Falls back to the pictogram of the placeholder this shape was made from (see
        /// CreateShape), only when the base gives Default. With no placeholder, or one that is not
        /// a button placeholder, the result stays Default.
        /// </summary>
        protected override Zaldaren.Enums.Pictogram InheritedPictogram {
            get {

                var result = base.InheritedPictogram;

                if (result == Zaldaren.Enums.Pictogram.Default) {
                    return
                           (Placeholder as IButtonPlaceholder)?.Pictogram ?? Zaldaren.Enums.Pictogram.Default;
                }

                return result;
            }
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ AddPlaceholderOnDelete ]

        /// <summary>
        /// Inherited placeholder shapes are removed when the slide layout shape is removed.
        /// </summary>
        protected override bool AddPlaceholderOnDelete => false;

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Manifest & Live Preview ]

        public override System.Collections.Generic.ISet<string> ManifestFeatureNames {
            get {

                // Reads the field, not Defaults, so a state shape does not add the owner's feature
                // names, and no defaults object is created just to report features.
                var result = base.ManifestFeatureNames;

                if (defaults != null) {
                    result.UnionWith(defaults.ManifestFeatureNames);
                }

                return result;
            }
        }

        public override void OnBeginLivePreview() {
            base.OnBeginLivePreview();
            // Goes through the Defaults property, so a state shape starts and ends the live
            // preview on the shared owner defaults.
            Defaults.BeginLivePreview();
        }

        public override void EndLivePreview() {
            base.EndLivePreview();
            Defaults.EndLivePreview();
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Constructors ]

        public ButtonPlaceholder() {
            // Defaults are created at once here, so a new shape never relies on the lazy path in
            // the Defaults getter.
            defaults = CreateDefaults();
            PlaceholderType = Zaldaren.Enums.PlaceholderType.ButtonLabel;
            PlaceHolderSubType = ButtonKeyName;
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Methods ]

        private PlaceholderDefaults CreateDefaults() {
            return
                new PlaceholderDefaults(this);
        }

        /// <summary>
        /// Swaps in a fresh defaults set bound to this shape, which drops every value held by the
        /// old set.
        /// </summary>
        private void ResetDefaults() {
            this.defaults = CreateDefaults();
        }

        /// <summary>
        /// Makes a new button placeholder on the given slide, or on this shape's slide when slide
        /// is null. It copies the pictogram settings and type, links back to this shape as its
        /// Placeholder, and gives it a renderer cloned for the new shape. The Placeholder link is
        /// what InheritedPictogram and ParentPlaceholderExplicitDefaults read later.
        /// </summary>
        IShape IPlaceholder.CreateShape(ISlideBase slide) {
            var ph =
              ShapeFactory.Create<ButtonPlaceholder>((shape) => {
                  //Important shape must have a slide reference to identify root placeholderTarget for IPlaceholderAssetConsumer.
                  shape.Initialize(slide ?? Slide);
              });

            ph.Pictogram = this.Pictogram;
            ph.PictogramColor = this.PictogramColor;
            ph.PictogramAlign = this.PictogramAlign;
            ph.PlaceholderType = this.PlaceholderType;
            ph.Placeholder = this;
            ph.Renderer = this.Renderer.Clone(ph);

            return
                ph;
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Constructors ]

        public ButtonPlaceholder(ButtonPlaceholder other, CopyOptions copyOptions)
            : base(other, copyOptions) {

            // After cloning, BaseProperties is pointed at this copy so the copied defaults use
            // this shape's base values, not those of other. A null clone is left as null.
            this.defaults = Zaldaren.Runtime.Serialization.ObjectCloner.CloneMember(other.defaults, copyOptions, (PlaceholderDefaults)null);

            if (this.defaults != null) {
                this.defaults.BaseProperties = this;
            }
        }

        #endregion
        //-------------------------------------------------------------------------------------------/
        #region [ XElement ]

        public ButtonPlaceholder(System.Xml.Linq.XElement xelement, IXContext context)
            : base(xelement, context) {
        }

        /// <summary>
        /// The defaults are written from the field as a child named "defaults", so the field must
        /// be set. A state shape writes its own set, not the owner's.
        /// </summary>
        public override System.Xml.Linq.XElement CreateXElement(IXWriter writer) {
            var e = base.CreateXElement(writer);

            e.Add(this.defaults.CreateXElement(writer, "defaults"));

            return e;
        }

        public override void ReadXElement(System.Xml.Linq.XElement xelement, IXContext context) {
            base.ReadXElement(xelement, context);

            // The "defaults" child written by CreateXElement is read back, then bound to this
            // shape in the same way as in the copy constructor.
            this.defaults =
                new PlaceholderDefaults(xelement.Element("defaults"), context);
            this.defaults.BaseProperties = this;
        }
        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Properties ]

        public override bool CanHyperlink => false;

        public override bool DefaultWrapText => false;

        /// <summary>
        /// Resource label used whenever a button with no pictogram would otherwise show empty text.
        /// </summary>
        public override string DefaultText => Zaldaren.Design.Properties.Resources.Button;

        /// <summary>
        /// A pictogram-only button shows no label: when the stored text is empty or equals
        /// DefaultText and a pictogram is set, the result is empty. Otherwise empty or null text
        /// becomes DefaultText. A null stored value skips the first check, so it yields DefaultText
        /// even with a pictogram set.
        /// </summary>
        protected override string StatePlainText {
            get {

                if (base.StatePlainText == DefaultText ||
                    base.StatePlainText == string.Empty) {

                    if (this.Pictogram != Zaldaren.Enums.Pictogram.Default) {
                        return string.Empty;
                    }
                }

                if (string.IsNullOrEmpty(base.StatePlainText)) {
                    return DefaultText;
                }

                return base.StatePlainText;
            }
            // Stores the value unchanged, so an empty string is kept even though the getter may
            // report DefaultText.
            set {
                base.StatePlainText = value;
            }
        }

        /// <summary>
        /// Applies the same pictogram and fallback rules as StatePlainText to the text for one
        /// language. For example, "" with a pictogram gives "", and "" without one gives
        /// DefaultText.
        /// </summary>
        protected override string StatePlainTextForLanguage(Zaldaren.Translation.ILanguage language) {
            var result = base.StatePlainTextForLanguage(language);

            if (result == DefaultText || result == string.Empty) {
                if (this.Pictogram != Zaldaren.Enums.Pictogram.Default) {
                    return string.Empty;
                }
            }

            if (string.IsNullOrEmpty(result)) {
                return DefaultText;
            }

            return result;
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Methods : Text ]

        public override string GetPlainTextCore(Zaldaren.Translation.ILanguage language = null) {

            // Only an empty result on a button without a pictogram is replaced. A pictogram button
            // with no text returns the empty string.
            string result = base.GetPlainTextCore(language);

            //without an icon, default to "Button"
            if (string.IsNullOrEmpty(result) &&
                this.Pictogram == Zaldaren.Enums.Pictogram.Default) {
                result = DefaultText;
            }

            return result;
        }

        /// <summary>
        /// Starts from the PlainText property, applies the same no-pictogram fallback, then formats
        /// the result with the drawing theme.
        /// </summary>
        public override string GetDisplayText(IShapeStateInfo shapeState, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, Zaldaren.Translation.ILanguage language = null) {

            string result = PlainText;

            //without an icon, default to "Button"
            if (string.IsNullOrEmpty(result) &&
                this.Pictogram == Zaldaren.Enums.Pictogram.Default) {
                result = DefaultText;
            }

            return
                base.FormatText(result, drawingTheme);
        }

        #endregion
        //-------------------------------------------------------------------------------------------/
        #region [ Placeholder Location ]

        public void ResetUserDefinedLocation() {
            // Clears the user flags only when this shape is linked to a placeholder and still sits
            // exactly at the location the base placeholder logic gives for its current bounds. The
            // base call is used on purpose, so this class's state-shape rule does not apply to
            // that check. The reset then repeats on each state's default shape.
            if (this.Placeholder == null ||
                base.GetPlaceholderLocation(this.Location) != this.Location) {
                return;
            }

            this.UserPlaceholderLocation = false;
            this.UserDefinedLocation = false;
            this.UserDefinedSize = false;

            //Enumerate state shape
            foreach (var state in this.States) {
                (state.DefaultShape as IButtonPlaceholder)?.ResetUserDefinedLocation();
            }
        }

        protected override void OnIsLayoutShapeSet() {

            //Possible that button placeholder copied from another slide layout?
            base.OnIsLayoutShapeSet();

            // Runs after the base handling, so the location test sees the shape as a layout shape.
            ResetUserDefinedLocation();
        }

        public override void OnDeserializationComplete(object sender) {
            base.OnDeserializationComplete(sender);

            // Stale user-location flags on a deserialized shape that still matches its placeholder
            // position are cleared here.
            ResetUserDefinedLocation();
        }

        /// <summary>
        /// A state shape that is not the default shape takes the default shape's bounds, so all
        /// states of a button keep the default state's size and position. Every other shape uses
        /// the normal placeholder location.
        /// </summary>
        protected override System.Drawing.RectangleF GetPlaceholderLocation(System.Drawing.RectangleF defaultBounds) {

            //Use default size for states.

            //can the editing context shape define its own position?
            if (IsStateShape &&
                !IsDefaultShape) {
                return
                    base.GetDefaultShapeLocation(defaultBounds);
            }

            return
                base.GetPlaceholderLocation(defaultBounds);
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Editing ]

        public override string EditText {
            get {

                // PlainText already includes the DefaultText fallback, so a button without a
                // pictogram edits "Button" text instead of an empty box.
                var plainText = PlainText;

                if (!string.IsNullOrEmpty(plainText)) {
                    return GetTextCore(plainText);
                }

                return
                    base.EditText;
            }
            set {
                base.EditText = value;
            }
        }

        public override bool CanPublish => false;

        public override bool ImmediateEdit => false;

        protected override bool PreserveGuid => true;

        /// <summary>
        /// Selects the layer that adds the placeholder paint state and indicator when the shape is
        /// drawn.
        /// </summary>
        protected override Type LayerType => typeof(ButtonPlaceholderLayer);

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ IPlaceholderDefaults ]
        public bool DefaultZoom {
            // This property and the Default* overrides below store their values in Defaults, so on
            // a state shape they change the owner's shared set.
            get => ((IPlaceholderProperties)Defaults).DefaultZoom;
            set => ((IPlaceholderProperties)Defaults).DefaultZoom = value;
        }

        public IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults {
            // Is null when this shape was not created from a placeholder.
            get => Placeholder?.Defaults.ExplicitDefaults;
        }

        public override string DefaultFontName {
            get => ((IPlaceholderProperties)Defaults).DefaultFontName;
            set => ((IPlaceholderProperties)Defaults).DefaultFontName = value;
        }

        protected override bool UseThemeTextStyleFactory => true;

        /// <summary>
        /// True only when the shape sits on a slide layout.
        /// </summary>
        public bool IsLayoutPlaceholder => Slide is IBaseLayout;

        public override float GetDefaultFontSize() =>
            ((IPlaceholderProperties)Defaults).GetDefaultFontSize();

        public override void SetDefaultFontSize(float scaledFontSize) =>
            ((IPlaceholderProperties)Defaults).SetDefaultFontSize(scaledFontSize);

        public override void ScaleDefaultFontSize(float scale) {

            /* ButtonPlaceholder : State shape should scale the state shape placeholder TextBoxBase.GetDefaultFontSize
             * Important that this shape scales its 'own' defaults and not the defaults of the placeholder shape  */

            if (Slide is IShapeState &&
                ((IShapeState)Slide).ShapeStates.Shape is IButtonPlaceholder) {

                if (EditingContextState == this) {
                    base.ScaleDefaultFontSize(scale);
                }
            }
            else {
                Defaults.ScaleDefaultFontSize(scale);
            }
        }

        public override System.Drawing.FontStyle DefaultFontStyle {
            get => ((IPlaceholderProperties)Defaults).DefaultFontStyle;
            set => ((IPlaceholderProperties)Defaults).DefaultFontStyle = value;
        }

        public override Zaldaren.Enums.CapitalizationType DefaultCapitalizationType {
            get => ((IPlaceholderProperties)Defaults).DefaultCapitalizationType;
            set => ((IPlaceholderProperties)Defaults).DefaultCapitalizationType = value;
        }

        public override ThemeColor DefaultForeColor {
            get => ((IPlaceholderProperties)Defaults).DefaultForeColor;
            set => ((IPlaceholderProperties)Defaults).DefaultForeColor = value;
        }

        public override Zaldaren.Enums.VerticalAlign DefaultVerticalAlign {
            get => ((IPlaceholderProperties)Defaults).DefaultVerticalAlign;
            set => ((IPlaceholderProperties)Defaults).DefaultVerticalAlign = value;
        }

        public override Zaldaren.Enums.HorizontalAlign DefaultHorizontalAlign {
            get => ((IPlaceholderProperties)Defaults).DefaultHorizontalAlign;
            set => ((IPlaceholderProperties)Defaults).DefaultHorizontalAlign = value;
        }

        public override Zaldaren.Enums.TextDirection DefaultTextDirection {
            get => ((IPlaceholderProperties)Defaults).DefaultTextDirection;
            set => ((IPlaceholderProperties)Defaults).DefaultTextDirection = value;
        }

        public override bool DefaultTextShadow {
            get => ((IPlaceholderProperties)Defaults).DefaultTextShadow;
            set => ((IPlaceholderProperties)Defaults).DefaultTextShadow = value;
        }

        public override float DefaultLineSpacing {
            get => ((IPlaceholderProperties)Defaults).DefaultLineSpacing;
            set => ((IPlaceholderProperties)Defaults).DefaultLineSpacing = value;
        }

        public override Zaldaren.Enums.LineSpacingRule DefaultLineSpacingRule {
            get => ((IPlaceholderProperties)Defaults).DefaultLineSpacingRule;
            set => ((IPlaceholderProperties)Defaults).DefaultLineSpacingRule = value;
        }

        public override float DefaultFirstLineMargin {
            get => ((IPlaceholderProperties)Defaults).DefaultFirstLineMargin;
            set => ((IPlaceholderProperties)Defaults).DefaultFirstLineMargin = value;
        }

        public override float DefaultLeadingMargin {
            get => ((IPlaceholderProperties)Defaults).DefaultLeadingMargin;
            set => ((IPlaceholderProperties)Defaults).DefaultLeadingMargin = value;
        }

        public override float DefaultSpacingBefore {
            get => ((IPlaceholderProperties)Defaults).DefaultSpacingBefore;
            set => ((IPlaceholderProperties)Defaults).DefaultSpacingBefore = value;
        }

        public override float DefaultSpacingAfter {
            get => ((IPlaceholderProperties)Defaults).DefaultSpacingAfter;
            set => ((IPlaceholderProperties)Defaults).DefaultSpacingAfter = value;
        }

        public override Zaldaren.Model.ITextStyleRef DefaultTextStyle {
            get => ((IPlaceholderProperties)Defaults).DefaultTextStyle;
            set => ((IPlaceholderProperties)Defaults).DefaultTextStyle = value;
        }

        /// <summary>
        /// These explicit members give the defaults object, through BaseProperties, the inherited
        /// ButtonShape values. Routing them to the overrides above would send reads back into
        /// Defaults.
        /// </summary>
        string IPlaceholderBaseProperties.DefaultFontName => base.DefaultFontName;

        System.Drawing.FontStyle IPlaceholderBaseProperties.DefaultFontStyle =>
            base.DefaultFontStyle;

        Zaldaren.Enums.CapitalizationType IPlaceholderBaseProperties.DefaultCapitalizationType =>
            base.DefaultCapitalizationType;

        ThemeColor IPlaceholderBaseProperties.DefaultForeColor => base.DefaultForeColor;

        Zaldaren.Enums.VerticalAlign IPlaceholderBaseProperties.DefaultVerticalAlign =>
            base.DefaultVerticalAlign;

        Zaldaren.Enums.HorizontalAlign IPlaceholderBaseProperties.DefaultHorizontalAlign =>
            base.DefaultHorizontalAlign;

        Zaldaren.Enums.TextDirection IPlaceholderBaseProperties.DefaultTextDirection =>
            base.DefaultTextDirection;

        bool IPlaceholderBaseProperties.DefaultTextShadow => base.DefaultTextShadow;

        float IPlaceholderBaseProperties.DefaultLineSpacing => base.DefaultLineSpacing;

        Zaldaren.Enums.LineSpacingRule IPlaceholderBaseProperties.DefaultLineSpacingRule =>
            base.DefaultLineSpacingRule;

        float IPlaceholderBaseProperties.DefaultFirstLineMargin => base.DefaultFirstLineMargin;

        float IPlaceholderBaseProperties.DefaultLeadingMargin => base.DefaultLeadingMargin;

        float IPlaceholderBaseProperties.DefaultSpacingBefore => base.DefaultSpacingBefore;

        float IPlaceholderBaseProperties.DefaultSpacingAfter => base.DefaultSpacingAfter;

        Zaldaren.Model.ITextStyleRef IPlaceholderBaseProperties.DefaultTextStyle => base.DefaultTextStyle;

        /// <summary>
        /// Lets the defaults object record undo history on this shape.
        /// </summary>
        void IPlaceholderBaseProperties.AddHistory(string transactionName) => AddHistory(transactionName);

        float IPlaceholderBaseProperties.GetDefaultFontSize() => base.GetDefaultFontSize();

        void IPlaceholderBaseProperties.ScaleDefaultFontSize(float scale) => base.ScaleDefaultFontSize(scale);

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Serialization ]

        private ButtonPlaceholder(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            // BaseProperties is not set here; OnDeserialization sets it once the object graph is
            // complete.
            this.defaults = (PlaceholderDefaults)info.GetValue("defaults", typeof(PlaceholderDefaults));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("defaults", this.defaults);
        }

        public override void OnDeserialization(object sender) {
            base.OnDeserialization(sender);
            // Rebinds the deserialized defaults to this shape. This needs the "defaults" entry to
            // have held a value.
            this.defaults.BaseProperties = this;
        }

        #endregion

        //-------------------------------------------------------------------------------------------/
        #region [ Themes ]


        public override void HardcodeThemeFonts(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme) {
            // Runs after the base call, so the legacy button font name replaces whatever the base
            // stored in Appearance.
            base.HardcodeThemeFonts(drawingTheme);

            /*Legacy button components used the theme buttonFont rather than minor/major settings */
            this.Appearance.DefaultFontName =
                this.GetLegacyFontName(drawingTheme);
        }

        #endregion
    }
}
