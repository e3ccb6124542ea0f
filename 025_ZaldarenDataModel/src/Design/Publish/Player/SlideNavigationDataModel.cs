/*
 * Records on/off flags for player navigation and interface features, each stored as a BooleanValue
 * under a short schema name. Every flag takes its starting value from a constant in the nested
 * Defaults class. The element can be built empty or from an XElement, and reading that element is
 * left to the base class.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Publish.Player
{
    [Schema("navData")]
    public sealed class SlideNavigationDataModel : ModelLeafElement
    {
        /// <summary>
        /// Defaults is private, so only the initializers below use these constants. Changing one
        /// changes the starting value of the matching flag on every new instance.
        /// </summary>
        private static class Defaults
        {
            public const bool PreviousButton = false;
            public const bool NextButton = false;
            public const bool PreviousGesture = false;
            public const bool NextGesture = false;
            public const bool SubmitButton = false;
            public const bool DefaultFeatures = true;
            public const bool MenuTab = false;
            public const bool ResourcesTab = false;
            public const bool GlossaryTab = false;
            public const bool NotesTab = false;
            public const bool SeekBar = false;
            public const bool ReplayButton = false;
            public const bool PlayPauseButton = false;
            public const bool SearchBox = false;
            public const bool LightBoxCloseButton = false;
            public const bool Logo = false;
        }

        [Schema("prev")]
        public BooleanValue PreviousButton { get; set; } = Defaults.PreviousButton;

        [Schema("prevGesture")]
        public BooleanValue PreviousGesture { get; set; } = Defaults.PreviousGesture;

        [Schema("next")]
        public BooleanValue NextButton { get; set; } = Defaults.NextButton;

        [Schema("nextGesture")]
        public BooleanValue NextGesture { get; set; } = Defaults.NextGesture;

        [Schema("submit")]
        public BooleanValue SubmitButton { get; set; } = Defaults.SubmitButton;

        /// <summary>
        /// DefaultFeatures is the only flag that starts true; all the others start false.
        /// </summary>
        [Schema("default")]
        public BooleanValue DefaultFeatures { get; set; } = Defaults.DefaultFeatures;

        [Schema("menu")]
        public BooleanValue MenuTab { get; set; } = Defaults.MenuTab;

        [Schema("res")]
        public BooleanValue ResourcesTab { get; set; } = Defaults.ResourcesTab;

        [Schema("glos")]
        public BooleanValue GlossaryTab { get; set; } = Defaults.GlossaryTab;

        [Schema("notes")]
        public BooleanValue NotesTab { get; set; } = Defaults.NotesTab;

        [Schema("seek")]
        public BooleanValue SeekBar { get; set; } = Defaults.SeekBar;

        [Schema("replay")]
        public BooleanValue ReplayButton { get; set; } = Defaults.ReplayButton;

        [Schema("play")]
        public BooleanValue PlayPauseButton { get; set; } = Defaults.PlayPauseButton;

        [Schema("search")]
        public BooleanValue SearchBox { get; set; } = Defaults.SearchBox;

        [Schema("ltBxClse")]
        public BooleanValue LightBoxCloseButton { get; set; } = Defaults.LightBoxCloseButton;

        [Schema("logo")]
        public BooleanValue Logo { get; set; } = Defaults.Logo;

        /// <summary>
        /// Leaves every flag at the value given by its Defaults constant.
        /// </summary>
        public SlideNavigationDataModel()
        {
        }

        /// <summary>
        /// In C#, property initializers run before the base constructor. The defaults are therefore
        /// already set when the base class handles the element, and anything the base class assigns
        /// from it replaces them.
        /// </summary>
        public SlideNavigationDataModel(XElement element)
            : base(element)
        {
        }

        /// <summary>
        /// Clones through the generic helper, so the copy is a SlideNavigationDataModel rather than
        /// a base-typed element.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SlideNavigationDataModel>(deep);
        }
    }
}
