/*
 * Holds which player navigation controls and tabs are switched on, keeping most flags in a model
 * and sending each change through RegisterUndo. The tab, seek bar, replay, play-pause and logo
 * setters also clear DefaultFeatures, so choosing controls one by one takes the slide out of the
 * default set. GetControlState maps player control keys to these flags and asks the current
 * project's player data about keys it does not hold. LegacySetObjectData reads older saved data,
 * and IHistoryData saves and restores the whole object through its serialized form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Publish.Player;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.History;
using Zaldaren.Model;

namespace Zaldaren.Design.DataModel.Publish.Player
{
    [Serializable]
    public sealed class SlideNavigationData : ModelItem<SlideNavigationDataModel>, ISlideNavigationData, IHistoryData
    {
        #region Constants

        /// <summary>
        /// Keys used to read saved values in LegacySetObjectData. They are passed to the lookups
        /// exactly as written, mixed casing included, so they have to match the keys already
        /// present in saved data.
        /// </summary>
        private static class SerializationConstants
        {
            internal const string PreviousButton = "previousbutton";
            internal const string PreviousGesture = "previousGesture";
            internal const string NextButton = "nextbutton";
            internal const string NextGesture = "nextGesture";
            internal const string SubmitButton = "submitbutton";
            internal const string DefaultFeatures = "defaultfeatures";
            internal const string MenuTab = "menutab";
            internal const string ResourcesTab = "resourcestab";
            internal const string GlossaryTab = "glossarytab";
            internal const string NotesTab = "notestab";
            internal const string SeekBar = "seekbar";
            internal const string ReplayButton = "replaybutton";
            internal const string PlayPauseButton = "playpausebutton";
            internal const string SearchBox = "searchbox";
            internal const string Logo = "logo";
            internal const string LightBoxCloseButton = "lightboxCloseButton";
        }

        /// <summary>
        /// GetControlState returns this for any key it cannot map, and for every default-branch key
        /// when there is no current project or player data.
        /// </summary>
        private const bool DefaultLegacyButtonValue = false;

        #endregion

        public bool PreviousButton
        {
            get => Model.PreviousButton;
            set
            {
                // The lambda names the model member to change, and the property name labels the
                // undo step.
                this.RegisterUndo(
                    () => Model.PreviousButton,
                    value,
                    nameof(PreviousButton));
            }
        }

        public bool PreviousGesture
        {
            get => Model.PreviousGesture;
            set
            {
                this.RegisterUndo(
                    () => Model.PreviousGesture,
                    value,
                    nameof(PreviousGesture));
            }
        }

        public bool NextButton
        {
            get => Model.NextButton;
            set
            {
                this.RegisterUndo(
                    () => Model.NextButton,
                    value,
                    nameof(NextButton));
            }
        }

        public bool NextGesture
        {
            get => Model.NextGesture;
            set
            {
                this.RegisterUndo(
                    () => Model.NextGesture,
                    value,
                    nameof(NextGesture));
            }
        }

        public bool SubmitButton
        {
            get => Model.SubmitButton;
            set
            {
                this.RegisterUndo(
                    () => Model.SubmitButton,
                    value,
                    nameof(SubmitButton));
            }
        }

        /// <summary>
        /// Unlike the other flags, these live on this object and not in Model, so they skip
        /// RegisterUndo and LegacySetObjectData does not read them.
        /// </summary>
        public bool FinishButton { get; set; }
        public bool SubmitAllButton { get; set; }

        /// <summary>
        /// Setting this directly leaves every tab flag as it is; only the tab-style setters push it
        /// to false.
        /// </summary>
        public bool DefaultFeatures
        {
            get => Model.DefaultFeatures;
            set
            {
                this.RegisterUndo(
                    () => Model.DefaultFeatures,
                    value,
                    nameof(DefaultFeatures));
            }
        }

        /// <summary>
        /// Player control keys treated as the default feature set. IsPartOfDefaultFeatures matches
        /// them case-sensitively, so outline is found but Outline is not.
        /// </summary>
        private static readonly List<string> DefaultFeatureNames = new() { "outline", "resources", "glossary", "transcript", "seekbar", "replay", "pauseplay", "logo", "volume", "search", "fullScreenToggle", "playbackSpeedControl" };

        public static bool IsPartOfDefaultFeatures(string name) => DefaultFeatureNames.Any(n => IsControlName(name, n));

        public bool MenuTab
        {
            get => Model.MenuTab;
            set
            {
                // The tuple (value, false) makes the tab and DefaultFeatures change in one undo
                // step, and the getter lambda reads both current values so an undo restores both.
                // Example: with defaults on, setting MenuTab to true leaves MenuTab true and
                // DefaultFeatures false.
                this.RegisterUndo(
                    o =>
                    {
                        Model.MenuTab = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.MenuTab.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(MenuTab));
            }
        }

        public bool ResourcesTab
        {
            get => Model.ResourcesTab;
            set
            {
                // Same pairing as MenuTab; the seek bar, replay and play-pause setters below
                // follow it too.
                this.RegisterUndo(
                    o =>
                    {
                        Model.ResourcesTab = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.ResourcesTab.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(ResourcesTab));
            }
        }

        public bool GlossaryTab
        {
            get => Model.GlossaryTab;
            set
            {
                this.RegisterUndo(
                    o =>
                    {
                        Model.GlossaryTab = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.GlossaryTab.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(GlossaryTab));
            }
        }
        public bool NotesTab
        {
            get => Model.NotesTab;
            set
            {
                this.RegisterUndo(
                    o =>
                    {
                        Model.NotesTab = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.NotesTab.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(NotesTab));
            }
        }
        public bool Logo
        {
            get => Model.Logo;
            set
            {
                // Sets the model without RegisterUndo, while still clearing DefaultFeatures the
                // way the tab setters do.
                Model.Logo = value;
                Model.DefaultFeatures = false;
            }
        }

        public bool SeekBar
        {
            get => Model.SeekBar;
            set
            {
                this.RegisterUndo(
                    o =>
                    {
                        Model.SeekBar = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.SeekBar.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(SeekBar));
            }
        }

        public bool ReplayButton
        {
            get => Model.ReplayButton;
            set
            {
                this.RegisterUndo(
                    o =>
                    {
                        Model.ReplayButton = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.ReplayButton.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(ReplayButton));
            }
        }

        public bool PlayPauseButton
        {
            get => Model.PlayPauseButton;
            set
            {
                this.RegisterUndo(
                    o =>
                    {
                        Model.PlayPauseButton = o.Item1;
                        Model.DefaultFeatures = o.Item2;
                    },
                    () => (Model.PlayPauseButton.Value, Model.DefaultFeatures.Value),
                    (value, false),
                    nameof(PlayPauseButton));
            }
        }

        /// <summary>
        /// Only this flag changes here. Unlike the tab setters, the lightbox close button and the
        /// search box leave DefaultFeatures as it is.
        /// </summary>
        public bool LightBoxCloseButton
        {
            get => Model.LightBoxCloseButton;
            set
            {
                this.RegisterUndo(
                    () => Model.LightBoxCloseButton,
                    value,
                    nameof(LightBoxCloseButton));
            }
        }

        public bool SearchBox
        {
            get => Model.SearchBox;
            set
            {
                this.RegisterUndo(
                    () => Model.SearchBox,
                    value,
                    nameof(SearchBox));
            }
        }

        #region Constructors

        /// <summary>
        /// Starts from a fresh model, so every flag begins at the model's own default.
        /// </summary>
        public SlideNavigationData() : this(new SlideNavigationDataModel())
        {
        }

        public SlideNavigationData(SlideNavigationDataModel model) : base(model)
        {
        }

        #endregion
        
        private SlideNavigationData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// A case-sensitive comparison under the invariant culture. Two nulls compare equal, and
        /// null against a name does not.
        /// </summary>
        static bool IsControlName(string name, string controlName)
        {
            return string.Compare(name, controlName, StringComparison.InvariantCulture) == 0;
        }

        protected override void LegacySetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is read first, then each flag is read into its model member.
            base.LegacySetObjectData(info, context);
            info.TryGetBoolean(SerializationConstants.PreviousButton, Model.PreviousButton);
            info.TryGetBoolean(SerializationConstants.PreviousGesture, Model.PreviousGesture);
            info.TryGetBoolean(SerializationConstants.NextButton, Model.NextButton);
            info.TryGetBoolean(SerializationConstants.NextGesture, Model.NextGesture);

            info.GetBoolean(SerializationConstants.SubmitButton, Model.SubmitButton);
            info.GetBoolean(SerializationConstants.DefaultFeatures, Model.DefaultFeatures);
            info.GetBoolean(SerializationConstants.MenuTab, Model.MenuTab);
            info.GetBoolean(SerializationConstants.ResourcesTab, Model.ResourcesTab);
            info.GetBoolean(SerializationConstants.GlossaryTab, Model.GlossaryTab);
            info.GetBoolean(SerializationConstants.NotesTab, Model.NotesTab);
            info.GetBoolean(SerializationConstants.SeekBar, Model.SeekBar);
            info.GetBoolean(SerializationConstants.ReplayButton, Model.ReplayButton);
            info.GetBoolean(SerializationConstants.PlayPauseButton, Model.PlayPauseButton);
            info.TryGetBoolean(SerializationConstants.SearchBox, Model.SearchBox);
            info.TryGetBoolean(SerializationConstants.Logo, Model.Logo);
            // When TryGetBoolean reports false for the lightbox key, LightBoxCloseButton is set to
            // true instead of keeping the model's value.
            if(!info.TryGetBoolean(SerializationConstants.LightBoxCloseButton, Model.LightBoxCloseButton))
                Model.LightBoxCloseButton = true;
        }

        /// <summary>
        /// Maps a player control key to its flag, and several keys differ from the property names:
        /// outline reads MenuTab and transcript reads NotesTab. Keys with no case fall through to
        /// the project's player data, and any key still unmatched returns false.
        /// </summary>
        public bool GetControlState(string name)
        {
            switch (name)
            {
                case "previous":
                    return PreviousButton;
                case "next":
                    return NextButton;
                case "submit":
                    return SubmitButton;
                case "finish":
                    return FinishButton;
                // The "submitall" key returns SubmitAllButton's state.
                case "submitall":
                    return SubmitAllButton;
                case "seekbar":
                    return SeekBar;
                case "logo":
                    return Logo;
                case "replay":
                    return ReplayButton;
                case "pauseplay":
                    return PlayPauseButton;
                case "outline":
                    return MenuTab;
                case "glossary":
                    return GlossaryTab;
                case "transcript":
                    return NotesTab;
                case "resources":
                    return ResourcesTab;
                case "search":
                    return SearchBox;
                case "features":
                    return DefaultFeatures;
                default:

                    // Without a current project or its player data no lookup can be made, so every
                    // default-branch key returns DefaultLegacyButtonValue.
                    if (ProjectProvider.Current != null && ProjectProvider.Current.PlayerData != null)
                    {
                        if (IsControlName(name, "volume"))
                        {
                            // Volume is the only key passed true as the last argument; the keys
                            // below all pass false.
                            return ProjectProvider.Current.PlayerData.GetControlState(name, null, true);
                        }

                        if (IsControlName(name, "search"))
                        {
                            return ProjectProvider.Current.PlayerData.GetControlState(name, null, false);
                        }

                        if (IsControlName(name, "close_btn"))
                        {
                            return ProjectProvider.Current.PlayerData.GetControlState(name, null, false);
                        }

                        if (IsControlName(name, "fullScreenToggle"))
                        {
                            return ProjectProvider.Current.PlayerData.GetControlState(name, null, false);
                        }
                        
                        if (IsControlName(name, "playbackSpeedControl"))
                        {
                            return ProjectProvider.Current.PlayerData.GetControlState(name, null, false);
                        }
                    }
                    // Example: a key such as foo matches no case and none of the names above, so
                    // it returns false.
                    return DefaultLegacyButtonValue;
            }
        }

        /// <summary>
        /// Builds the copy through the public setters, so each assignment runs the same undo and
        /// DefaultFeatures logic. DefaultFeatures is assigned last because the tab, seek bar,
        /// replay, play-pause and logo setters above each clear it. For example, a source with
        /// MenuTab and DefaultFeatures both true ends with both true only because of that order.
        /// </summary>
        public static ISlideNavigationData CopyFrom(ISlideNavigationData source) =>
            new SlideNavigationData
            {
                GlossaryTab = source.GlossaryTab,
                Logo = source.Logo,
                MenuTab = source.MenuTab,
                NextButton = source.NextButton,
                NextGesture = source.NextGesture,
                NotesTab = source.NotesTab,
                PlayPauseButton = source.PlayPauseButton,
                PreviousButton = source.PreviousButton,
                PreviousGesture = source.PreviousGesture,
                ReplayButton = source.ReplayButton,
                ResourcesTab = source.ResourcesTab,
                SeekBar = source.SeekBar,
                SubmitButton = source.SubmitButton,
                FinishButton = source.FinishButton,
                SubmitAllButton = source.SubmitAllButton,
                SearchBox = source.SearchBox,
                LightBoxCloseButton = source.LightBoxCloseButton,
                DefaultFeatures = source.DefaultFeatures
            };

        /// <summary>
        /// Takes a history snapshot from the object's ISerializable data; Restore reads that
        /// snapshot back.
        /// </summary>
        IHistoryState IHistoryData.Save() 
            => HistoryState.FromISerializable(this, true, false);

        /// <summary>
        /// Feeds the saved SerializationInfo back through SetObjectData, passing the state as the
        /// streaming context's additional object.
        /// </summary>
        void IHistoryData.Restore(IHistoryState state) 
            => SetObjectData(state.Info, new(System.Runtime.Serialization.StreamingContextStates.Other, state));
    }
}
