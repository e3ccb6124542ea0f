namespace Zaldaren.Model.Player
{
    /// <summary>
    /// The player controls a slide shows: its navigation buttons and gestures and the player's tabs
    /// and features, or the project's defaults where DefaultFeatures is set.
    /// </summary>
    public interface ISlideNavigationData
    {
        bool PreviousButton { get; set; }
        bool PreviousGesture { get; set; }
        bool NextButton { get; set; }
        bool NextGesture { get; set; }
        bool SubmitButton { get; set; }
        bool FinishButton { get; set; }
        bool SubmitAllButton { get; set; }
        bool DefaultFeatures { get; set; }
        bool MenuTab { get; set; }
        bool ResourcesTab { get; set; }
        bool GlossaryTab { get; set; }
        bool NotesTab { get; set; }
        bool Logo { get; set; }
        bool SeekBar { get; set; }
        bool ReplayButton { get; set; }
        bool PlayPauseButton { get; set; }
        bool LightBoxCloseButton { get; set; }
        bool SearchBox { get; set; }

        /// <summary>The state of the control of that player name ("next", "outline", "volume" ...).</summary>
        bool GetControlState(string name);
    }
}
