/*
 * Sizes one caption's marker over the waveform. LeftMarginWidth and MarkerWidth come from the
 * CaptionPositionCalculator, applied to the Caption taken from DataContext. Both values are
 * re-raised when the calculator is set, when the editor signals that timeline captions were
 * invalidated, and when the editor's timeline zoom changes. The editor link is attached on Loaded
 * and on each calculator change, and detached on Unloaded. AttachEditor detaches first, so a
 * repeated attach doesn't stack handlers.
 */
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    /// <summary>
    /// Interaction logic for WaveformCaptionOverlay.xaml
    /// </summary>
    public partial class WaveformCaptionOverlay : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public Editor? Editor
        {
            get { return (Editor?)GetValue(EditorProperty); }
            set { SetValue(EditorProperty, value); }
        }

        public static readonly DependencyProperty EditorProperty =
                                DependencyProperty.Register("Editor",
                                        typeof(Editor),
                                        typeof(WaveformCaptionOverlay),
                                        new PropertyMetadata(null));

        public CaptionPositionCalculator? CaptionPositionCalculator
        {
            get { return (CaptionPositionCalculator?)GetValue(CaptionPositionCalculatorProperty); }
            set { SetValue(CaptionPositionCalculatorProperty, value); }
        }

        public static readonly DependencyProperty CaptionPositionCalculatorProperty =
                                DependencyProperty.Register("CaptionPositionCalculator",
                                typeof(CaptionPositionCalculator),
                                typeof(WaveformCaptionOverlay),
                                new PropertyMetadata(null, (d, e) =>
                                {
                                    // A new calculator changes both widths at once. The editor
                                    // link is then rebuilt so that later zoom and invalidation
                                    // events reach this overlay.
                                    var overlay = (WaveformCaptionOverlay)d;
                                    overlay.CaptionPositionChanged();

                                    overlay.AttachEditor();
                                }));

        private Editor? subscribedEditor;

        /// <summary>
        /// Zoom stream subscription; DetachEditor disposes it and clears it.
        /// </summary>
        private IDisposable? zoomSubscription;

        private void AttachEditor()
        {
            DetachEditor();
            // Without a calculator both widths are 0, so no events are subscribed.
            if (CaptionPositionCalculator == null)
                return;
            var editor = Editor;
            editor.TimelineCaptionsInvalidated += OnTimelineCaptionsInvalidated;
            zoomSubscription = editor.TimelineView.WhenZoomChanged.Subscribe(zoom => CaptionPositionChanged());
            // Recorded so that DetachEditor unhooks this same editor even if Editor changes later.
            subscribedEditor = editor;
        }

        private void DetachEditor()
        {
            if (subscribedEditor != null)
                subscribedEditor.TimelineCaptionsInvalidated -= OnTimelineCaptionsInvalidated;
            zoomSubscription?.Dispose();
            zoomSubscription = null;
            subscribedEditor = null;
        }

        private void OnTimelineCaptionsInvalidated(object? sender, System.EventArgs e) => CaptionPositionChanged();

        /// <summary>
        /// Null when the DataContext is not a Caption; the calculator then receives null.
        /// </summary>
        public Caption? Caption => DataContext as Caption;

        public double LeftMarginWidth => CaptionPositionCalculator?.CalculateLeftMarginWidth(Caption) ?? 0;

        public double MarkerWidth => CaptionPositionCalculator?.CalculateMarkerWidth(Caption) ?? 0;

        public WaveformCaptionOverlay()
        {
            InitializeComponent();
            // The inner Grid binds to this control's properties, while the control's own
            // DataContext stays the caption that Caption reads.
            Grid.DataContext = this;
            OnPropertyChanged(nameof(Caption));
            // Loaded and Unloaded work as a pair, so an overlay removed from the visual tree stops
            // receiving editor events.
            Loaded += (s, e) =>
            {
                AttachEditor();
                CaptionPositionChanged();
            };
            Unloaded += (s, e) => DetachEditor();
        }

        private void CaptionPositionChanged()
        {
            OnPropertyChanged(nameof(LeftMarginWidth));
            OnPropertyChanged(nameof(MarkerWidth));
        }

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
