/*
 * A button shape that doubles as a placeholder: nearly all of its text-default properties (font,
 * colour, alignment, spacing, text style, zoom) are read and written through an
 * IPlaceholderDefaults object. That object is built lazily from the model's Defaults, except when
 * the slide is a state of another button placeholder; then the owner's Defaults are used. The
 * explicit IPlaceholderBaseProperties members expose the base-class values that this forwarding
 * hides. Text getters fall back to the localized Button text unless a pictogram is set. After
 * deserialization or layout assignment, user-defined location flags are cleared when the shape
 * still sits exactly at its placeholder location.
 */
using System;
using System.Drawing;
using System.Windows;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Undo;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Buttons
{
    [Serializable]
    public sealed class ButtonPlaceholder : ButtonShape<ButtonPlaceholderShapeModel>, IButtonPlaceholder
    {
        /// <summary>
        /// Cached defaults, null until first read; ResetDefaults replaces it and
        /// LegacySetObjectData clears it so it is rebuilt from the model.
        /// </summary>
        private IPlaceholderDefaults defaults;
        public IPlaceholderDefaults Defaults
        {
            get
            {
                // A state shape whose owner is a button placeholder shares the owner's defaults,
                // so default edits made in a state change the owner's defaults rather than a
                // private copy.
                if (Slide is IShapeState shapeState && shapeState.ShapeStates.Shape is IButtonPlaceholder buttonPlaceholder)
                {
                    return buttonPlaceholder.Defaults;
                }
                return defaults ?? (defaults = CreateDefaults());
            }
        }

        public override bool SupportsStates
        {
            get
            {
                // Shapes on a feedback master layer report no support for states; every other
                // layer type does.
                return !(SlideLayerHelper.GetType(Slide) == SlideLayerType.FeedbackMaster);
            }
        }

        protected override Pictogram InheritedPictogram
        {
            get
            {
                Pictogram pictogram = base.InheritedPictogram;
                // The linked placeholder's pictogram is used only when the base yields None; with
                // no placeholder, or one that is not a button placeholder, the result stays None.
                if (pictogram == Pictogram.None)
                {
                    return ((this.Placeholder as IButtonPlaceholder))?.Pictogram ?? Pictogram.None;
                }
                return pictogram;
            }
        }

        protected override bool AddPlaceholderOnDelete => false;

        public override void OnBeginLivePreview()
        {
            // Base preview starts first, then the defaults join it; EndLivePreview below ends them
            // in the same order.
            base.OnBeginLivePreview();
            Defaults.BeginLivePreview();
        }

        public override void EndLivePreview()
        {
            base.EndLivePreview();
            Defaults.EndLivePreview();
        }

        private IPlaceholderDefaults CreateDefaults()
        {
            // Wraps this shape together with the model's Defaults, so values written through it
            // land in the model.
            return new PlaceholderDefaults(this, Model.Defaults);
        }

        private void ResetDefaults()
        {
            defaults = CreateDefaults();
        }

        IShape IPlaceholder.CreateShape(ISlideBase slide)
        {
            // The new button is initialized on the given slide, or on this shape's slide when none
            // is passed.
            var button = ShapeFactory.Create(typeof(ButtonPlaceholder), shape => shape.Initialize(slide ?? Slide), false) as ButtonPlaceholder;
            button.Pictogram = Pictogram;
            button.PictogramColor = PictogramColor;
            button.PictogramAlign = PictogramAlign;
            button.PlaceholderType = PlaceholderType;
            // Links the copy back to this shape, which InheritedPictogram and
            // ResetUserDefinedLocation then read through Placeholder.
            button.Placeholder = this;
            // The copy gets its own renderer cloned for it rather than sharing this one.
            button.Renderer = Renderer.Clone(button);
            return button;
        }

        public ButtonPlaceholder()
            : base(new ButtonPlaceholderShapeModel())
        {
            // Only the parameterless constructor sets the placeholder type and subtype; the
            // model-taking constructor below adds nothing to the base.
            PlaceholderType = PlaceholderType.Button;
            PlaceHolderSubType = ButtonKeyName;
        }

        public ButtonPlaceholder(ButtonPlaceholderShapeModel model) : base(model)
        {
        }

        public override bool CanHyperlink => false;

        public override bool DefaultWrapText => false;

        public override string DefaultText => Design.Properties.Resources.Button;

        protected override string StatePlainText
        {
            get
            {
                // Example: with a pictogram set and the stored text equal to the default "Button"
                // text or empty, the result is empty, so the pictogram shows alone. With no
                // pictogram and empty text, the default text is returned. Any other text is
                // returned as stored.
                if (base.StatePlainText == DefaultText || base.StatePlainText == string.Empty)
                {
                    if (Pictogram != Pictogram.None)
                    {
                        return string.Empty;
                    }
                }
                if (string.IsNullOrEmpty(base.StatePlainText))
                {
                    return DefaultText;
                }
                return base.StatePlainText;
            }
            set
            {
                base.StatePlainText = value;
            }
        }

        public override string GetPlainTextCore()
        {
            string plainText = base.GetPlainTextCore();
            // Same fallback as StatePlainText: the default text appears only when there is neither
            // text nor a pictogram.
            if (string.IsNullOrEmpty(plainText) && Pictogram == Pictogram.None)
            {
                plainText = DefaultText;
            }
            return plainText;
        }

        public override string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme, ILanguage language = null)
        {
            // Uses the PlainText property with the same empty-and-no-pictogram fallback, then
            // formats the result for the given theme.
            string format = PlainText;
            if (string.IsNullOrEmpty(format) && Pictogram == Pictogram.None)
            {
                format = DefaultText;
            }
            return FormatText(format, drawingTheme);
        }

        public void ResetUserDefinedLocation()
        {
            // A shape without a linked placeholder keeps its flags.
            if (Placeholder == null)
            {
                return;
            }
            RectangleF placeholderLocation = base.GetPlaceholderLocation(Location);
            // If the user moved or resized the shape, its Location differs from the computed
            // placeholder location and the flags are kept; only a shape still exactly in place is
            // returned to placeholder-driven layout.
            if (placeholderLocation != Location)
            {
                return;
            }
            UserPlaceholderLocation = false;
            UserDefinedLocation = false;
            UserDefinedSize = false;
            // Repeats the reset for each state's default shape that is a button placeholder,
            // applying the same location check to each.
            foreach (IShapeState state in States)
            {
                (state.DefaultShape as IButtonPlaceholder)?.ResetUserDefinedLocation();
            }
        }

        protected override void OnIsLayoutShapeSet()
        {
            base.OnIsLayoutShapeSet();
            ResetUserDefinedLocation();
        }

        public override void OnDeserializationComplete(object sender)
        {
            base.OnDeserializationComplete(sender);
            ResetUserDefinedLocation();
        }

        protected override RectangleF GetPlaceholderLocation(RectangleF defaultBounds)
        {
            // State shapes other than the default one follow the default shape's location instead
            // of the placeholder's.
            if (IsStateShape && !IsDefaultShape)
            {
                return GetDefaultShapeLocation(defaultBounds);
            }
            return base.GetPlaceholderLocation(defaultBounds);
        }

        public override string EditText
        {
            get
            {
                string plainText = PlainText;
                // Non-empty plain text is passed through GetTextCore; empty text defers to the
                // base editor text.
                if (!string.IsNullOrEmpty(plainText))
                {
                    return GetTextCore(plainText);
                }
                return base.EditText;
            }
            set
            {
                base.EditText = value;
            }
        }

        public override bool CanPublish => false;

        public override bool ImmediateEdit => false;

        protected override bool PreserveGuid => true;

        protected override Type LayerType => typeof(ButtonPlaceholderLayer);

        public bool DefaultZoom
        {
            get
            {
                return Defaults.DefaultZoom;
            }
            set
            {
                Defaults.DefaultZoom = value;
            }
        }

        public IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults
        {
            get
            {
                // Null when no placeholder is linked.
                return Placeholder?.Defaults.ExplicitDefaults;
            }
        }

        /// <summary>
        /// This override and each Default* override after it read and write only through Defaults,
        /// so a state of a button placeholder edits its owner's values.
        /// </summary>
        public override string DefaultFontName
        {
            get
            {
                return Defaults.DefaultFontName;
            }
            set
            {
                Defaults.DefaultFontName = value;
            }
        }

        protected override bool UseThemeTextStyleFactory => true;

        /// <summary>
        /// True only when the shape lives on a base layout slide.
        /// </summary>
        public bool IsLayoutPlaceholder => Slide is IBaseLayout;

        public override float GetDefaultFontSize()
        {
            return Defaults.GetDefaultFontSize();
        }

        public override void SetDefaultFontSize(float scaledFontSize)
        {
            Defaults.SetDefaultFontSize(scaledFontSize);
        }

        public override void ScaleDefaultFontSize(float scale)
        {
            // Inside a state of a button placeholder, only the state currently being edited scales
            // its own font size through the base. Other states do nothing, leaving the owner's
            // shared defaults unscaled.
            if (Slide is IShapeState shapeState)
            {
                if (shapeState.ShapeStates.Shape is IButtonPlaceholder)
                {
                    if(EditingContextState == this)
                    {
                        base.ScaleDefaultFontSize(scale);
                    }
                    return;
                }
            }            

            // Every other shape scales the font size held in its defaults.
            Defaults.ScaleDefaultFontSize(scale);
        }

        public override System.Drawing.FontStyle DefaultFontStyle
        {
            get
            {
                return Defaults.DefaultFontStyle;
            }
            set
            {
                Defaults.DefaultFontStyle = value;
            }
        }

        public override CapitalizationType DefaultCapitalizationType
        {
            get
            {
                return Defaults.DefaultCapitalizationType;
            }
            set
            {
                Defaults.DefaultCapitalizationType = value;
            }
        }

        public override ThemeColor DefaultForeColor
        {
            get
            {
                return Defaults.DefaultForeColor;
            }
            set
            {
                Defaults.DefaultForeColor = value;
            }
        }

        public override VerticalAlign DefaultVerticalAlign
        {
            get
            {
                return Defaults.DefaultVerticalAlign;
            }
            set
            {
                Defaults.DefaultVerticalAlign = value;
            }
        }

        public override HorizontalAlign DefaultHorizontalAlign
        {
            get
            {
                return Defaults.DefaultHorizontalAlign;
            }
            set
            {
                Defaults.DefaultHorizontalAlign = value;
            }
        }

        public override TextDirection DefaultTextDirection
        {
            get
            {
                return Defaults.DefaultTextDirection;
            }
            set
            {
                Defaults.DefaultTextDirection = value;
            }
        }

        public override bool DefaultTextShadow
        {
            get
            {
                return Defaults.DefaultTextShadow;
            }
            set
            {
                Defaults.DefaultTextShadow = value;
            }
        }

        public override float DefaultLineSpacing
        {
            get
            {
                return Defaults.DefaultLineSpacing;
            }
            set
            {
                Defaults.DefaultLineSpacing = value;
            }
        }

        public override LineSpacingRule DefaultLineSpacingRule
        {
            get
            {
                return Defaults.DefaultLineSpacingRule;
            }
            set
            {
                Defaults.DefaultLineSpacingRule = value;
            }
        }

        public override float DefaultFirstLineMargin
        {
            get
            {
                return Defaults.DefaultFirstLineMargin;
            }
            set
            {
                Defaults.DefaultFirstLineMargin = value;
            }
        }

        public override float DefaultLeadingMargin
        {
            get
            {
                return Defaults.DefaultLeadingMargin;
            }
            set
            {
                Defaults.DefaultLeadingMargin = value;
            }
        }

        public override float DefaultSpacingBefore
        {
            get
            {
                return Defaults.DefaultSpacingBefore;
            }
            set
            {
                Defaults.DefaultSpacingBefore = value;
            }
        }

        public override float DefaultSpacingAfter
        {
            get
            {
                return Defaults.DefaultSpacingAfter;
            }
            set
            {
                Defaults.DefaultSpacingAfter = value;
            }
        }

        public override ITextStyleRef DefaultTextStyle
        {
            get
            {
                return Defaults.DefaultTextStyle;
            }
            set
            {
                Defaults.DefaultTextStyle = value;
            }
        }

        /// <summary>
        /// Each explicit member returns the base-class value, bypassing the overrides above that
        /// forward to Defaults.
        /// </summary>
        string IPlaceholderBaseProperties.DefaultFontName => base.DefaultFontName;

        System.Drawing.FontStyle IPlaceholderBaseProperties.DefaultFontStyle => base.DefaultFontStyle;

        CapitalizationType IPlaceholderBaseProperties.DefaultCapitalizationType => base.DefaultCapitalizationType;

        ThemeColor IPlaceholderBaseProperties.DefaultForeColor => base.DefaultForeColor;

        VerticalAlign IPlaceholderBaseProperties.DefaultVerticalAlign => base.DefaultVerticalAlign;

        HorizontalAlign IPlaceholderBaseProperties.DefaultHorizontalAlign => base.DefaultHorizontalAlign;

        TextDirection IPlaceholderBaseProperties.DefaultTextDirection => base.DefaultTextDirection;

        bool IPlaceholderBaseProperties.DefaultTextShadow => base.DefaultTextShadow;

        float IPlaceholderBaseProperties.DefaultLineSpacing => base.DefaultLineSpacing;

        LineSpacingRule IPlaceholderBaseProperties.DefaultLineSpacingRule => base.DefaultLineSpacingRule;

        float IPlaceholderBaseProperties.DefaultFirstLineMargin => base.DefaultFirstLineMargin;

        float IPlaceholderBaseProperties.DefaultLeadingMargin => base.DefaultLeadingMargin;

        float IPlaceholderBaseProperties.DefaultSpacingBefore => base.DefaultSpacingBefore;

        float IPlaceholderBaseProperties.DefaultSpacingAfter => base.DefaultSpacingAfter;

        ITextStyleRef IPlaceholderBaseProperties.DefaultTextStyle => base.DefaultTextStyle;

        void IPlaceholderBaseProperties.AddHistory(string transactionName)
        {
            // With no undo manager, or a null group, nothing is recorded. Otherwise this shape is
            // added to a group named by the transaction, which is disposed when the block exits.
            using (IUndoGroup undoGroup = UndoManager?.BeginUndoGrouping(transactionName, null))
            {
                if (undoGroup == null)
                {
                    return;
                }
                undoGroup.Add(this);
            }
        }

        float IPlaceholderBaseProperties.GetDefaultFontSize()
        {
            return base.GetDefaultFontSize();
        }

        void IPlaceholderBaseProperties.ScaleDefaultFontSize(float scale)
        {
            base.ScaleDefaultFontSize(scale);
        }

        #region -- Serialization

        private ButtonPlaceholder(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected override void LegacySetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.LegacySetObjectData(info, context);
            // Older data stored the defaults object under "defaults". It is converted to XML with
            // a fresh GUID string and stored as the model's Defaults. The cache is then cleared so
            // the next Defaults read wraps the new model data.
            IPlaceholderDefaults pDefaults = (IPlaceholderDefaults)info.GetValue("defaults", typeof(IPlaceholderDefaults));
            Model.Defaults = new PlaceholderDefaultsModel { InnerElement = pDefaults.CreateXElement(null, Guid.NewGuid().ToString()) };
            defaults = null;
        }

        #endregion
        public override void HardcodeThemeFonts(DrawingTheme drawingTheme)
        {
            base.HardcodeThemeFonts(drawingTheme);
            // After the base hardcodes theme fonts, the appearance's default font name is set to
            // the theme's legacy font name.
            Appearance.DefaultFontName = GetLegacyFontName(drawingTheme);
        }

        #region Scientist

        /// <summary>
        /// Button experiments are gated by the ScientistButtons feature; the candidate is the
        /// Zaldaren.Design.Shapes button placeholder built from the given XML and context.
        /// </summary>
        protected override IFeature ScientistFeature => Features.ScientistButtons;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Buttons.ButtonPlaceholder(xelement, context);
        }

        /// <summary>
        /// Forwards to the base history, separate from the undo-group version of
        /// IPlaceholderBaseProperties.AddHistory above.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

        #endregion
    }
}
