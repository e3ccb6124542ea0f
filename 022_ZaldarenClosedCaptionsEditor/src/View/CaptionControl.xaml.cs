/*
 * Shows one caption on the timeline as a WPF control whose DataContext is the Caption, and exposes
 * a left margin and a marker width that a CaptionPositionCalculator computes for it. Bindings are
 * told to re-read both widths whenever the editor, the calculator or the editor's zoom changes,
 * when the editor invalidates its timeline captions, and on load. Mouse handlers on the body and
 * edges seek playback and start drags through the editor's CaptionDragger, and key handling raises
 * EnterPressed or DeleteKeyDown. Editor must be set before Loaded and before any mouse or key
 * event, because those handlers use it without null checks.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    public partial class CaptionControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The change callback refreshes the widths, then moves the invalidation handler and the
        /// zoom subscription from the old editor to the new one; a null editor leaves neither
        /// attached.
        /// </summary>
        public static readonly DependencyProperty EditorProperty = DependencyProperty.Register(
            nameof(Editor), typeof(Editor), typeof(CaptionControl), new PropertyMetadata(default(Editor),
                (d, e) =>
                {
                    var captionControl = (CaptionControl) d;
                    captionControl.CaptionPositionChanged();

                    var oldEditor = e.OldValue as Editor;
                    if (oldEditor != null)
                    {
                        oldEditor.TimelineCaptionsInvalidated -= captionControl.Editor_TimelineCaptionsInvalidated;
                    }

                    // Disposing the old zoom subscription before replacing it stops the previous
                    // editor's zoom from still refreshing this control.
                    captionControl._zoomSubscription?.Dispose();
                    captionControl._zoomSubscription = null;

                    var editor = captionControl.Editor;
                    if (editor == null)
                    {
                        return;
                    }

                    // The handlers on the previous editor are removed above before the new
                    // editor's handlers are added.
                    editor.TimelineCaptionsInvalidated += captionControl.Editor_TimelineCaptionsInvalidated;
                    // The zoom value itself is ignored; any zoom change only makes bindings
                    // recompute the widths.
                    captionControl._zoomSubscription = editor.TimelineView.WhenZoomChanged.Subscribe(zoom => captionControl.CaptionPositionChanged());
                }));

        private IDisposable _zoomSubscription;

        /// <summary>
        /// Created on Loaded and disposed there before being recreated, so repeated Loaded events
        /// do not stack subscriptions.
        /// </summary>
        private IDisposable _editingChangingSubscription;

        private IDisposable _editingChangedSubscription;

        private void Editor_TimelineCaptionsInvalidated(object sender, System.EventArgs e)
        {
            CaptionPositionChanged();
        }

        public static readonly DependencyProperty CaptionPositionCalculatorProperty = DependencyProperty.Register(
            nameof(CaptionPositionCalculator), typeof(CaptionPositionCalculator), typeof(CaptionControl),
            new PropertyMetadata(default(CaptionPositionCalculator),
                (d, e) =>
                {
                    ((CaptionControl) d).CaptionPositionChanged();
                }));

        public CaptionControl()
        {
            InitializeComponent();

            // Only the inner Grid gets the control as DataContext, so its bindings reach
            // LeftMarginWidth and MarkerWidth while the control's own DataContext stays the
            // Caption.
            Grid.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<System.EventArgs> EnterPressed;

        private void CaptionControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The caption is captured once here, so both subscriptions keep comparing against the
            // caption present at load time even if DataContext changes later.
            var caption = Caption;
            _editingChangingSubscription?.Dispose();
            _editingChangedSubscription?.Dispose();
            _editingChangingSubscription = Editor.CaptionStateManager.WhenEditingCaptionChanging.Subscribe(c =>
            {
                if (c.PreviouslyEditing == caption)
                {
                    // Focus is reset only when the caption leaving edit mode is this one.
                    MainWindow.FocusManager.Reset();
                }
            });

            _editingChangedSubscription = Editor.CaptionStateManager.WhenEditingCaptionChanged.Subscribe(c =>
            {
                if (c == caption)
                {
                    // Focus is set through the Dispatcher so it runs on this control's UI thread
                    // whichever thread raised the change.
                    Dispatcher.Invoke(() =>
                    {
                        CaptionTextBox.Focus();
                    });
                }
            });

            CaptionPositionChanged();
        }

        public Editor Editor
        {
            get => (Editor) GetValue(EditorProperty);
            set => SetValue(EditorProperty, value);
        }

        public CaptionPositionCalculator CaptionPositionCalculator
        {
            get => (CaptionPositionCalculator) GetValue(CaptionPositionCalculatorProperty);
            set => SetValue(CaptionPositionCalculatorProperty, value);
        }

        /// <summary>
        /// Null when DataContext is not a Caption; the widths still pass it to the calculator.
        /// </summary>
        public Caption Caption => DataContext as Caption;

        /// <summary>
        /// Falls back to 0 when no calculator is set.
        /// </summary>
        public double LeftMarginWidth => CaptionPositionCalculator?.CalculateLeftMarginWidth(Caption) ?? default;

        public double MarkerWidth => CaptionPositionCalculator?.CalculateMarkerWidth(Caption) ?? default;

        /// <summary>
        /// Handlers attach to the Caption current at subscription time, so Caption must be non-null
        /// then.
        /// </summary>
        public event EventHandler<CaptionTextChangedEventArgs> TextChanged
        {
            add => Caption.TextChanged += value;
            remove => Caption.TextChanged -= value;
        }

        private void CaptionPositionChanged()
        {
            OnPropertyChanged(nameof(LeftMarginWidth));
            OnPropertyChanged(nameof(MarkerWidth));
        }

        /// <summary>
        /// While editing, a click only refocuses the text box, first resuming playback if it was
        /// not focused. Otherwise it seeks to the caption start, scrolls it into view, and a left
        /// click enters edit mode and plays.
        /// </summary>
        private void Caption_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Caption.IsEditing)
            {
                if (CaptionTextBox.HasFocus == false)
                {
                    Editor.Play();
                }

                CaptionTextBox.Focus();
                return;
            }

            Editor.TimelinePlayback.Seek(Caption.StartTime);

            Editor.TimelineView.ScrollInToView(Caption.StartTime, Caption.EndTime);

            if (e.ChangedButton == MouseButton.Left && Caption.IsEditing == false)
            {
                Caption.IsEditing = true;
                Editor.Play();
            }

            // After a left click the editor is playing, so this returns and a body drag starts
            // only for other buttons while paused.
            if (Editor.IsPlaying)
            {
                return;
            }

            // Positions are taken relative to the Editor so every drag start shares one coordinate
            // space.
            var position = Mouse.GetPosition(Editor);
            Editor.CaptionDragger.StartDraggingCaption(Caption, position);
        }

        private void Caption_MouseEnter(object sender, MouseEventArgs e)
        {
            Editor.Cursor = Cursors.SizeWE;
        }

        private void Caption_MouseLeave(object sender, MouseEventArgs e)
        {
            Editor.Cursor = null;
        }

        private void Caption_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Ends whichever drag, body or edge, was started.
            Editor.CaptionDragger.StopDragging();
        }

        private void LeftEdge_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var position = Mouse.GetPosition(Editor);
            Editor.CaptionDragger.StartDraggingLeftEdge(Caption, position);
        }

        private void RightEdge_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var position = Mouse.GetPosition(Editor);
            Editor.CaptionDragger.StartDraggingRightEdge(Caption, position);
        }

        private void TextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete and Backspace are reported only outside edit mode, so while editing they just
            // change the text.
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                if (Caption.IsEditing == false)
                {
                    NotifyDeleteKeyDown();
                }
            }
            else
            {
                // Enter without Shift is marked handled so the text box inserts no line break;
                // Shift+Enter passes through.
                if (!MainWindow.IsShiftPressed() && e.Key == Key.Return)
                {
                    NotifyEnterPressed();
                    e.Handled = true;
                }
            }
        }

        private void NotifyEnterPressed()
        {
            OnEnterPressed(new System.EventArgs());
        }

        private void OnEnterPressed(System.EventArgs eventArgs)
        {
            // Copying the delegate to a local guards against a handler being removed between the
            // null check and the call.
            EventHandler<System.EventArgs> handler = EnterPressed;
            handler?.Invoke(this, eventArgs);
        }

        public event EventHandler<System.EventArgs> DeleteKeyDown;

        private void NotifyDeleteKeyDown()
        {
            OnDeleteKeyDown(new System.EventArgs());
        }

        private void OnDeleteKeyDown(System.EventArgs eventArgs)
        {
            EventHandler<System.EventArgs> handler = DeleteKeyDown;
            handler?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Unlike a body click, an edge click leaves edit mode and pauses before dragging, so the
        /// drag always starts.
        /// </summary>
        private void TopBottomEdge_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Caption.IsEditing)
            {
                Caption.IsEditing = false;
            }

            Editor.TimelinePlayback.Seek(Caption.StartTime);
            Editor.Pause();
            var position = Mouse.GetPosition(Editor);
            Editor.CaptionDragger.StartDraggingCaption(Caption, position);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
