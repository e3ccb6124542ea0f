/*
 * Connects a bindable Editor to the ribbon's timeline controls. Each time the Editor dependency
 * property changes, BindEditorEvents moves the PropertyChanged handlers from the previous editor
 * to the new one and rebuilds the three commands. Changes on the editor's MediaPlayback are passed
 * on as PlaybackValue and TimelinePosition notifications. The editor's IsPlaying changes are
 * passed on as IsPlaying and IsNotPlaying notifications, so XAML bindings refresh without polling.
 * Writing TimelinePosition pauses playback and seeks through the editor.
 */
using Zaldaren.ClosedCaptionsEditor.Commands;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    /// <summary>
    /// Interaction logic for RibbonTimelineNavigator.xaml
    /// </summary>
    public partial class RibbonTimelineNavigator : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Falls back to zero when no editor is bound or its MediaPlayback is null, so bindings
        /// show a start time before an editor arrives.
        /// </summary>
        public TimeSpan PlaybackValue => Editor?.MediaPlayback?.Value ?? TimeSpan.Zero;

        /// <summary>
        /// Fraction of the media already played, normally from 0 to 1. For example, a Value of 30 s
        /// against a Duration of 120 s gives 30000 / 120000 = 0.25.
        /// </summary>
        public double TimelinePosition
        {
            get
            {
                if (Editor is null)
                {
                    return 0;
                }

                return Editor.MediaPlayback.Value.TotalMilliseconds / Editor.MediaPlayback.Duration.TotalMilliseconds;
            }
            set
            {
                // Playback is paused before the seek. The notification afterwards makes the bound
                // control reread the position that the seek produced.
                Editor.Pause();

                Editor.TimelinePlayback.SeekToPercentage(value);

                OnPropertyChanged(nameof(TimelinePosition));
            }
        }

        public bool IsPlaying => Editor?.IsPlaying ?? false;

        public bool IsNotPlaying => !IsPlaying;

        public Editor? Editor
        {
            get { return (Editor?)GetValue(EditorProperty); }
            set { SetValue(EditorProperty, value); }
        }

        /// <summary>
        /// The change callback is the only caller of BindEditorEvents, so handlers and commands
        /// follow every assignment of Editor.
        /// </summary>
        public static readonly DependencyProperty EditorProperty =
                                DependencyProperty.Register("Editor",
                                typeof(Editor),
                                typeof(RibbonTimelineNavigator),
                                new PropertyMetadata(null, (d, e) =>
                                {
                                    ((RibbonTimelineNavigator)d).BindEditorEvents();
                                }));

        private ICommand? selectNextCaptionCommand;
        public ICommand? SelectNextCaptionCommand
        {
            get => selectNextCaptionCommand;
            private set
            {
                selectNextCaptionCommand = value;
                OnPropertyChanged(nameof(SelectNextCaptionCommand));
            }
        }

        private ICommand? selectPreviousCaptionCommand;
        public ICommand? SelectPreviousCaptionCommand
        {
            get => selectPreviousCaptionCommand;
            private set
            {
                selectPreviousCaptionCommand = value;
                OnPropertyChanged(nameof(SelectPreviousCaptionCommand));
            }
        }

        private ICommand? playPauseCommand;
        public ICommand? PlayPauseCommand
        {
            get => playPauseCommand;
            private set
            {
                playPauseCommand = value;
                OnPropertyChanged(nameof(PlayPauseCommand));
            }
        }

        /// <summary>
        /// Remembers which editor holds this control's handlers, because by the time the callback
        /// runs, Editor already returns the new value.
        /// </summary>
        private Editor? boundEditor;

        public RibbonTimelineNavigator()
        {
            InitializeComponent();
        }

        private void OnMediaPlaybackPropertyChanged(object? sender, PropertyChangedEventArgs arg)
        {
            // nameof(Editor.MediaPlayback.Value) evaluates to just "Value", so only that
            // MediaPlayback property triggers the two notifications; all other properties are
            // ignored.
            if (arg.PropertyName == nameof(Editor.MediaPlayback.Value))
            {
                OnPropertyChanged(nameof(PlaybackValue));
                OnPropertyChanged(nameof(TimelinePosition));
            }
        }

        private void OnEditorPropertyChanged(object? sender, PropertyChangedEventArgs arg)
        {
            // nameof(Editor.IsPlaying) evaluates to "IsPlaying"; both derived flags are raised
            // together so they stay opposite.
            if (arg.PropertyName == nameof(Editor.IsPlaying))
            {
                OnPropertyChanged(nameof(IsPlaying));
                OnPropertyChanged(nameof(IsNotPlaying));
            }
        }

        private void BindEditorEvents()
        {
            // Handlers on the previously bound editor are removed before the new one is bound.
            if (boundEditor is not null)
            {
                boundEditor.MediaPlayback.PropertyChanged -= OnMediaPlaybackPropertyChanged;
                boundEditor.PropertyChanged -= OnEditorPropertyChanged;
            }

            // A null editor ends the method here, with no handlers attached.
            boundEditor = Editor;
            if (boundEditor is null)
            {
                return;
            }

            boundEditor.MediaPlayback.PropertyChanged += OnMediaPlaybackPropertyChanged;
            boundEditor.PropertyChanged += OnEditorPropertyChanged;

            // Each command reads Editor when it executes rather than capturing boundEditor, and
            // resets focus before acting. Setting the property raises a change, so buttons rebind
            // to the new instance.
            SelectNextCaptionCommand = new ActionCommand(
                name: nameof(SelectNextCaptionCommand),
                execute: () =>
                {
                    Editor?.ResetFocus();
                    Editor?.SelectNextCaption();
                },
                canExecute: CanExecuteCommand);

            SelectPreviousCaptionCommand = new ActionCommand(
                name: nameof(SelectPreviousCaptionCommand),
                execute: () =>
                {
                    Editor?.ResetFocus();
                    Editor?.SelectPreviousCaption();
                },
                canExecute: CanExecuteCommand);

            PlayPauseCommand = new ActionCommand(
                name: nameof(PlayPauseCommand),
                execute: () =>
                {
                    Editor?.ResetFocus();
                    Editor?.PlayPause();
                },
                canExecute: CanExecuteCommand);
        }

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// All three commands are disabled while the main window reports that loading is in
        /// progress.
        /// </summary>
        private bool CanExecuteCommand() => !MainWindow.LoadingState.IsLoading;
    }
}
