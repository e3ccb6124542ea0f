/*
 * Wraps an ICaptionCue for the editor's views. Timing stays on the cue, and text lives in a
 * ClosedCaptionDocument built from formatted runs for each language. Selection and editing state
 * belong to an ICaptionStateManager; after changing it, the owner calls StateChanged so the
 * state-derived properties and WhenCaptionStateChanged refresh. Timing setters and document edits
 * mark the caption dirty. Each document change is reported through TextChanged with the old and
 * new content of the current display language, taken from a per-language cache of the last
 * content.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.View;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using System.ComponentModel;
using Zaldaren.ClosedCaptionsEditor.EventArgs;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    /// <summary>
    /// INotifyPropertyChanged is exposed for the View Layer which MUST update it's UI when the underlying time changes
    /// </summary>
    public sealed class Caption : ICaptionCue, INotifyPropertyChanged
    {
        private readonly ICaptionCue captionCue;
        private readonly ICaptionStateManager stateManager;
        private readonly IWindowFocusManager focusManager;
        private readonly IEditor editor;
        /// <summary>
        /// Emits the current state each time StateChanged runs.
        /// </summary>
        private readonly Subject<CaptionState> whenCaptionStateChanged = new Subject<CaptionState>();
        private bool isDirty;
        /// <summary>
        /// Last known content for each language key; it supplies the old value for the next
        /// TextChanged.
        /// </summary>
        private Dictionary<string, List<Inline>> previousCaptionText = new();

        public event PropertyChangedEventHandler? PropertyChanged;

        public event EventHandler<CaptionTextChangedEventArgs>? TextChanged;

        public event EventHandler? IsDirtyChanged;

        public IObservable<CaptionState> WhenCaptionStateChanged => whenCaptionStateChanged;

        public TimeSpan StartTime
        {
            get => captionCue.StartTime;
            set
            {
                // Equal values are ignored, so rebinding the same time doesn't mark the caption
                // dirty. MarkerDuration is raised too, because it is computed from both times.
                if (captionCue.StartTime != value)
                {
                    captionCue.StartTime = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(StartTime));
                    OnPropertyChanged(nameof(MarkerDuration));
                }
            }
        }

        public TimeSpan EndTime
        {
            get => captionCue.EndTime;
            set
            {
                // Same rule as StartTime: only a real change dirties the caption and refreshes
                // EndTime and MarkerDuration.
                if (captionCue.EndTime != value)
                {
                    captionCue.EndTime = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(EndTime));
                    OnPropertyChanged(nameof(MarkerDuration));
                }
            }
        }

        public string Text => Document.Html;

        public IDictionary<string, string> LocalizedText => Document.LocalizedHtml;

        public string GetTextForLanguage(ILanguage language, string? defaultText = null)
        {
            // An empty or whitespace entry counts as missing. When no entry qualifies, defaultText
            // is returned, or Text when defaultText is null.
            if (LocalizedText.TryGetValue(language.Name, out var text) && !string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            return defaultText ?? Text;
        }

        public void SetTextForLanguage(ILanguage language, string text)
        {
            throw new NotSupportedException();
        }

        public ClosedCaptionDocument Document { get; }

        public bool HasText => Document.HasText;

        public CaptionState CaptionState => stateManager.GetState(this);

        public bool IsDirty
        {
            get => isDirty;
            private set
            {
                // IsDirtyChanged fires on every assignment, including one that leaves the value
                // unchanged.
                isDirty = value;
                IsDirtyChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Used for rendering the Caption Marker on the Timeline UI
        /// </summary>
        public TimeSpan MarkerDuration => captionCue.EndTime - captionCue.StartTime;

        /// <summary>
        /// Is rich text editing enabled for this caption
        /// </summary>
        public bool IsEditing
        {
            // True only in the Editing state. The setter asks the state manager to enter or leave
            // editing; the PropertyChanged for this property comes from StateChanged, not from the
            // setter.
            get => stateManager.GetState(this) == CaptionState.Editing;
            set
            {
                if (value)
                {
                    stateManager.SetEditing(this);
                }
                else
                {
                    stateManager.ClearEditing(this);
                }
            }
        }

        public bool IsNotEditing => !IsEditing;

        public bool IsSelected => stateManager.GetState(this) == CaptionState.Selected;

        public bool IsPlayheadCaption
        {
            get
            {
                var state = stateManager.GetState(this);
                // True for NowPlaying and also for Selected, so a selected caption is treated as
                // the playhead caption.
                return state == CaptionState.NowPlaying || state == CaptionState.Selected;
            }
        }

        // Constructor for plain text without formatting
        public Caption(
            ICaptionCue captionCue,
            ICaptionStateManager stateManager,
            IWindowFocusManager focusManager)
            : this(captionCue, new ClosedCaptionFormattedText(captionCue.Text), stateManager, focusManager, MainWindow.Editor)
        {
        }

        // Constructor with formatted text for a single language
        public Caption(
           ICaptionCue captionCue,
           ClosedCaptionFormattedText formattedText,
           ICaptionStateManager stateManager,
           IWindowFocusManager focusManager,
           IEditor editor)
            : this(captionCue, new Dictionary<string, ClosedCaptionFormattedText>() { { CultureInfo.InvariantCulture.Name, formattedText } }, stateManager, focusManager, editor)
        {
        }

        // Constructor to support localization
        public Caption(
            ICaptionCue captionCue,
            IDictionary<string, ClosedCaptionFormattedText> formattedTexts,
            ICaptionStateManager stateManager,
            IWindowFocusManager focusManager,
            IEditor editor)
        {
            // Both shorter constructors end here. Single formatted text becomes one entry keyed by
            // the invariant culture name, and the plain-text constructor takes its editor from
            // MainWindow.Editor.
            this.editor = editor;
            this.captionCue = captionCue;
            this.stateManager = stateManager;
            this.focusManager = focusManager;

            // Convert formatted texts to format runs for each language
            var translatedFormatRuns = new Dictionary<string, IEnumerable<ClosedCaptionFormattedTextRun>>();
            // Only the text runs are passed on, still keyed by language.
            foreach (var (lang, value) in formattedTexts)
            {
                translatedFormatRuns[lang] = value.TextRuns;
            }

            // Create document with formatting preserved across languages
            var document = new ClosedCaptionDocument(translatedFormatRuns, focusManager?.Dispatcher);

            // Cache the initial content for each language
            previousCaptionText = document.CloneAllContent();

            // Subscribe to changes
            document.Changed += OnCaptionTextChanged;

            // The content cached above is the baseline, so the first TextChanged reports the
            // document's initial content as the old text.
            Document = document;
        }

        /// <summary>
        /// Used when the view updates a caption marker start/end times
        /// </summary>
        public void UpdateTimestamps(TimeSpan newStartTime, TimeSpan newEndTime)
            => captionCue.UpdateTimestamps(newStartTime, newEndTime);

        /// <summary>
        /// Used for commands that manipulate caption text
        /// </summary>
        public void Set(List<Inline> text) => Document.Set(text);

        /// <summary>
        /// Raises every property whose getter reads the state manager, since those getters have no
        /// change notification of their own. Then it pushes the new state to observers.
        /// </summary>
        public void StateChanged()
        {
            OnPropertyChanged(nameof(CaptionState));
            OnPropertyChanged(nameof(IsEditing));
            OnPropertyChanged(nameof(IsNotEditing));
            OnPropertyChanged(nameof(IsSelected));
            OnPropertyChanged(nameof(IsPlayheadCaption));
            whenCaptionStateChanged.OnNext(this.CaptionState);
        }

        public override string ToString() => $"start: {captionCue.StartTime}, end: {captionCue.EndTime}, text: {Document.PlainText}";

        public void Reload()
        {
            // ensure the document editor blocks are set
            Document.EnsureDocumentEditorBlocks();
        }

        private void OnCaptionTextChanged(object? sender, System.EventArgs e)
        {
            // Changes made while the document is loading don't mark the caption dirty, but the
            // rest of the handler still runs.
            if (!Document.Loading)
            {
                IsDirty = true;
            }
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(CaptionState));

            // Restore focus after state change
            focusManager.RestoreFocus();

            // Only the display language's entry is compared and updated. With no editor or no
            // display language, the invariant key is used.
            string key = editor?.DisplayLanguage?.Name ?? CultureInfo.InvariantCulture.Name;
            if (!previousCaptionText.TryGetValue(key, out var oldText))
            {
                // A language with no cached content reports an empty list as the old text.
                oldText = new List<Inline>();
            }

            var newText = Document.CloneContent(key);
            // The cache is updated after the event, so handlers see the previous content as
            // oldText and the next change compares against this newText.
            TextChanged?.Invoke(this, new CaptionTextChangedEventArgs(this, newText, oldText));

            // Update cached previous content
            previousCaptionText[key] = newText;
        }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
                                                => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
