/*
 * Holds the options for a training recording as a thin wrapper over a TrainingSettingsModel. Each
 * stored option reads and writes the model directly, while the two click-box flags are computed
 * from RecordingMode on every read. CreateDefault builds a preset instance for the View, Try or
 * Test mode. The language is cached as a wrapper object beside the model, and older serialized
 * data is read back through LegacySetObjectData using the keys in SerializationConstants.
 */
namespace ElbeLia.DataModel.Capture.Settings
{
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.DataModel.Storyline.Recording.Settings;
    using Zaldaren.Design;
    using Zaldaren.Runtime.Serialization;
    using ElbeLia.Capture.Interfaces;
    using Zaldaren.Windows.Forms;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class TrainingSettings : ModelItem<TrainingSettingsModel>, ITrainingSettings, IXElementCreator
    {
        /// <summary>
        /// Cached wrapper around Model.Language. The Language getter fills it on first read, and
        /// the setter replaces it.
        /// </summary>
        private Zaldaren.Capture.Recording.ILanguage language;

        public TrainingSettings()
            : base()
        {
        }

        public TrainingSettings(TrainingSettingsModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Deserialization constructor; it passes the serialized data straight to the base class.
        /// </summary>
        private TrainingSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Returns null for any mode other than View, Try or Test, so callers must handle a null
        /// result.
        /// </summary>
        public static TrainingSettings CreateDefault(TrainingSettingsModel model, RecordingMode mode)
        {
            switch (mode)
            {
                case RecordingMode.View: return CreateDefaultViewSettings(model);
                case RecordingMode.Try: return CreateDefaultTrySettings(model);
                case RecordingMode.Test: return CreateDefaultTestSettings(model);
                default: return null;
            }
        }

        /// <summary>
        /// View preset: hint captions only where a capture is available, click highlight boxes and
        /// the mouse are shown, and all feedback is off.
        /// </summary>
        private static TrainingSettings CreateDefaultViewSettings(TrainingSettingsModel model)
        {
            return new TrainingSettings(model)
            {
                RecordingMode = RecordingMode.View,
                ShowHintCaptions = HintCaptionSetting.CaptureAvailable,
                ConvertTooltipsToRollover = false,
                AddClickHighlightBoxes = true,
                ShowMouse = true,
                ShowCorrectFeedback = false,
                ShowIncorrectFeedback = false,
                ShowTryAgainFeedback = false,
                MaxAttempts = 0,
                ShowHandCursorWhenHovering = false,
                Language = GetDefaultLanguage(),
                CreateResultSlide = false
            };
        }

        /// <summary>
        /// Try preset: captions appear on rollover, incorrect and try-again feedback are on, and
        /// the hand cursor shows on hover, but no result slide is created.
        /// </summary>
        private static TrainingSettings CreateDefaultTrySettings(TrainingSettingsModel model)
        {
            return new TrainingSettings(model)
            {
                RecordingMode = RecordingMode.Try,
                ShowHintCaptions = HintCaptionSetting.Rollover,
                ConvertTooltipsToRollover = false,
                AddClickHighlightBoxes = false,
                ShowMouse = false,
                ShowCorrectFeedback = false,
                ShowIncorrectFeedback = true,
                ShowTryAgainFeedback = true,
                MaxAttempts = 0,
                ShowHandCursorWhenHovering = true,
                Language = GetDefaultLanguage(),
                CreateResultSlide = false
            };
        }

        /// <summary>
        /// Test preset: the same feedback as Try, but hint captions are off, there is no hand
        /// cursor, and a result slide is created.
        /// </summary>
        private static TrainingSettings CreateDefaultTestSettings(TrainingSettingsModel model)
        {
            return new TrainingSettings(model)
            {
                RecordingMode = RecordingMode.Test,
                ShowHintCaptions = HintCaptionSetting.Off,
                ConvertTooltipsToRollover = false,
                AddClickHighlightBoxes = false,
                ShowMouse = false,
                ShowCorrectFeedback = false,
                ShowIncorrectFeedback = true,
                ShowTryAgainFeedback = true,
                MaxAttempts = 0,
                ShowHandCursorWhenHovering = false,
                Language = GetDefaultLanguage(),
                CreateResultSlide = true
            };
        }

        /// <summary>
        /// Builds a new Language on each call, so every preset gets its own instance. Any culture
        /// other than FR, DE or ES falls back to the English entry.
        /// </summary>
        private static Language GetDefaultLanguage()
        {
            switch (Workspace.ZaldarenCulture)
            {
                case ZaldarenCultureCode.FR: return new Language("fr", "French");
                case ZaldarenCultureCode.DE: return new Language("ge", "German");
                case ZaldarenCultureCode.ES: return new Language("sp", "Spanish");
                default: return new Language("en-us", "English");
            }
        }

        /// <summary>
        /// The base class restores its own data first, so Model is available before the setters
        /// below write into it.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            // RecordingMode and ShowHintCaptions go through their setters, which wrap the values
            // as EnumValue in the model.
            RecordingMode = (RecordingMode)Serialization.GetValue(info, SerializationConstants.RecordingMode, typeof(RecordingMode));
            ShowHintCaptions = (HintCaptionSetting)Serialization.GetValue(info, SerializationConstants.ShowHintCaptions, typeof(HintCaptionSetting));
            Serialization.GetBoolean(info, SerializationConstants.ConvertTooltipsToRollover, Model.ConvertTooltipsToRollover);
            Serialization.GetBoolean(info, SerializationConstants.AddClickHighlightBoxes, Model.AddClickHighlightBoxes);
            Serialization.GetBoolean(info, SerializationConstants.ShowMouse, Model.ShowMouse);
            Serialization.GetBoolean(info, SerializationConstants.ShowCorrectFeedback, Model.ShowCorrectFeedback);
            Serialization.GetBoolean(info, SerializationConstants.ShowIncorrectFeedback, Model.ShowIncorrectFeedback);
            Serialization.GetBoolean(info, SerializationConstants.ShowTryAgainFeedback, Model.ShowTryAgainFeedback);
            Serialization.GetInt32(info, SerializationConstants.MaxAttempts, Model.MaxAttempts);
            Serialization.GetBoolean(info, SerializationConstants.ShowHandCursorWhenHovering, Model.ShowHandCursorWhenHovering);
            // Assigning through the Language setter updates both the cached wrapper and
            // Model.Language. The cast requires the stored value to be a Language or null.
            Language = (Language)Serialization.GetValue(info, SerializationConstants.Language, typeof(Language));
            Serialization.GetBoolean(info, SerializationConstants.CreateResultSlide, Model.CreateResultSlide);
        }

        public RecordingMode RecordingMode
        {
            get { return (RecordingMode)Model.RecordingMode; }
            set { Model.RecordingMode = (EnumValue<RecordingMode>)value; }
        }

        public HintCaptionSetting ShowHintCaptions
        {
            get { return (HintCaptionSetting)Model.ShowHintCaptions; }
            set { Model.ShowHintCaptions = (EnumValue<HintCaptionSetting>)value; }
        }

        public bool ConvertTooltipsToRollover
        {
            get { return Model.ConvertTooltipsToRollover; }
            set { Model.ConvertTooltipsToRollover = value; }
        }

        public bool AddClickHighlightBoxes
        {
            get { return Model.AddClickHighlightBoxes; }
            set { Model.AddClickHighlightBoxes = value; }
        }

        public bool ShowMouse
        {
            get { return Model.ShowMouse; }
            set { Model.ShowMouse = value; }
        }

        public bool AddClickBoxesAndKeyboardInputs
        {
            // Not stored; it is recomputed from RecordingMode on every read, so it is true for Try
            // and Test and false for View.
            get { return RecordingMode == RecordingMode.Try || RecordingMode == RecordingMode.Test; }
        }

        public bool UseInteractionForClickBoxesAndKeyboardInputs
        {
            // True only in Test mode, also derived on every read.
            get { return RecordingMode == RecordingMode.Test; }
        }

        public bool ShowCorrectFeedback
        {
            get { return Model.ShowCorrectFeedback; }
            set { Model.ShowCorrectFeedback = value; }
        }

        public bool ShowIncorrectFeedback
        {
            get { return Model.ShowIncorrectFeedback; }
            set { Model.ShowIncorrectFeedback = value; }
        }

        public bool ShowTryAgainFeedback
        {
            // A MaxAttempts of 1 forces false no matter what the stored flag is. For example, with
            // MaxAttempts 1 and a stored true, this returns false, while with the presets'
            // MaxAttempts of 0 it returns the stored flag. The setter stores the raw value, so a
            // read may differ from what was just written.
            get { return MaxAttempts != 1 && Model.ShowTryAgainFeedback.Value; }
            set { Model.ShowTryAgainFeedback = value; }
        }

        public int MaxAttempts
        {
            get { return Model.MaxAttempts; }
            set { Model.MaxAttempts = value; }
        }

        public bool ShowHandCursorWhenHovering
        {
            get { return Model.ShowHandCursorWhenHovering; }
            set { Model.ShowHandCursorWhenHovering = value; }
        }

        public Zaldaren.Capture.Recording.ILanguage Language
        {
            // Wraps Model.Language on the first read and returns the same cached object
            // afterwards. Later changes to Model.Language made outside this setter are not picked
            // up once the cache is filled.
            get { return language = language 
                    ?? (language = new Language(Model.Language)); }
            set
            {
                language = value;
                // Only a Language instance carries a model. Any other ILanguage implementation, or
                // null, leaves Model.Language null, while the cache still holds the assigned
                // value.
                Model.Language = (value as Language)?.Model;
            }
        }

        public bool CreateResultSlide
        {
            get { return Model.CreateResultSlide; }
            set { Model.CreateResultSlide = value; }
        }

        /// <summary>
        /// Key names for the legacy SerializationInfo entries. Changing a string means entries
        /// written under the old name are no longer found.
        /// </summary>
        private static class SerializationConstants
        {
            public const string RecordingMode = "recordingMode";
            public const string ShowHintCaptions = "showHintCaptions";
            public const string ConvertTooltipsToRollover = "convertTooltipsToRollover";
            public const string AddClickHighlightBoxes = "addClickHighlightBoxes";
            public const string ShowMouse = "showMouse";
            public const string ShowCorrectFeedback = "showCorrectFeedback";
            public const string ShowIncorrectFeedback = "showIncorrectFeedback";
            public const string ShowTryAgainFeedback = "showTryAgainFeedback";
            public const string MaxAttempts = "maxAttempts";
            public const string ShowHandCursorWhenHovering = "showHandCursorWhenHovering";
            public const string Language = "language";
            public const string CreateResultSlide = "createResultSlide";
        }
    }
}
