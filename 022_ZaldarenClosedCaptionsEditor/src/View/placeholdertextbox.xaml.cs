/*
 * Edits one caption's text through two boxes: a placeholder box shown while the caption is empty
 * and has no text, and a rich text box bound to the caption's document. Keystrokes and pastes in
 * either box go into the caption document, and a change in placeholder visibility moves focus to
 * whichever box is now shown. Setting Caption subscribes to that caption's state and document
 * changes, and setting Editor subscribes to timeline zoom and scroll. A formatting popup appears
 * over selected text while the caption is being edited, and it is hidden when the window, timeline
 * or selection moves. PropertyChanged events tell bindings to re-read the computed visibility and
 * formatting flags.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.Wpf;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    public partial class PlaceholderTextBox : INotifyPropertyChanged
    {
        /// <summary>
        /// Popup placement offsets: the horizontal shift applies only when menus drop
        /// right-aligned, and the vertical one lifts the popup above the selection start.
        /// </summary>
        private const int FormattingPopupHorizontalOffset = 60;
        private const int FormattingPopupVerticalOffset = -25;
        /// <summary>
        /// First non-blank text the placeholder box shows; any later change to that box's text is
        /// reverted to it.
        /// </summary>
        private string initialPlaceholderText;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers attach to the inner rich text box, so they see key presses in the caption text
        /// rather than in the placeholder box.
        /// </summary>
        public event KeyEventHandler PreviewKeyDown
        {
            add => InputText.PreviewKeyDown += value;
            remove => InputText.PreviewKeyDown -= value;
        }

        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register(
            nameof(PlaceholderText),
            typeof(string),
            typeof(PlaceholderTextBox),
            new PropertyMetadata(null));

        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register(
            nameof(TextColor),
            typeof(Brush),
            typeof(PlaceholderTextBox),
            new PropertyMetadata(null));

        public Brush TextColor
        {
            get => (Brush)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public static readonly DependencyProperty PlaceholderColorProperty = DependencyProperty.Register(
            nameof(PlaceholderColor),
            typeof(Brush),
            typeof(PlaceholderTextBox),
            new PropertyMetadata(null));

        public Brush PlaceholderColor
        {
            get => (Brush)GetValue(PlaceholderColorProperty);
            set => SetValue(PlaceholderColorProperty, value);
        }

        private static void OnCaptionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var component = (PlaceholderTextBox)d;
            component.OnCaptionChanged(
                (Caption)e.OldValue,
                (Caption)e.NewValue);
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            nameof(Caption),
            typeof(Caption),
            typeof(PlaceholderTextBox),
            new PropertyMetadata(null, OnCaptionPropertyChanged));
        /// <summary>
        /// Caption whose events are currently observed; events from any other caption are ignored.
        /// </summary>
        private Caption subscribedCaption;
        /// <summary>
        /// Only one document handler is kept, the one attached to subscribedCaption, so it must be
        /// removed before a new one replaces it.
        /// </summary>
        private EventHandler captionDocumentChangedHandler;
        /// <summary>
        /// Static, so it holds the caret of whichever instance last had a selection change.
        /// </summary>
        public static TextPointer CaretIndex { get; private set; }

        public Caption Caption
        {
            get => (Caption)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public static readonly DependencyProperty EditorProperty = DependencyProperty.Register(
            nameof(Editor),
            typeof(Editor),
            typeof(PlaceholderTextBox),
            new PropertyMetadata(null, (d, _) => ((PlaceholderTextBox)d).ObserveEditorEvents()));

        public Editor Editor
        {
            get => (Editor)GetValue(EditorProperty);
            set => SetValue(EditorProperty, value);
        }

        /// <summary>
        /// Empty state alone is not enough: a caption marked empty that already has text still
        /// shows the rich text box.
        /// </summary>
        public bool IsPlaceholderVisible =>
            Caption != null &&
            Caption.CaptionState == CaptionState.Empty &&
            !Caption.HasText;

        public bool IsTextBold => IsSelectedTextBold();

        public bool IsTextItalic => IsSelectedTextItalic();

        public bool IsTextUnderlined => IsSelectedTextUnderlined();

        public bool IsPlaceholderHidden => !IsPlaceholderVisible;

        public bool HasFocus => Placeholder.IsFocused || InputText.IsFocused;

        public PlaceholderTextBox()
        {
            InitializeComponent();
            controlDispatcher = Dispatcher;
            // Binds the root grid to the control itself so the XAML can reach IsPlaceholderVisible
            // and the formatting flags.
            RootGrid.DataContext = this;
            // Both boxes share one paste handler so pasted text goes to the caption document from
            // either.
            DataObject.AddPastingHandler(Placeholder, OnPaste);
            DataObject.AddPastingHandler(InputText, OnPaste);
        }

        /// <summary>
        /// Dispatcher of the thread that built the control; work triggered by caption and document
        /// events is marshalled back through it.
        /// </summary>
        private readonly Dispatcher controlDispatcher;

        private void PlaceholderTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The popup's placement refers to the text, so moving, resizing or deactivating the
            // window hides it instead of leaving it behind.
            var window = this.FindVisualParent<System.Windows.Window>();
            window.LocationChanged += (_, _) =>
            {
                Dispatcher.Invoke(HideFormattingPopUp);
            };
            window.SizeChanged += (_, _) =>
            {
                Dispatcher.Invoke(HideFormattingPopUp);
            };
            window.Deactivated += (_, _) =>
            {
                Dispatcher.Invoke(HideFormattingPopUp);
            };
        }

        private void PlaceholderTextBox_OnUnloaded(object sender, RoutedEventArgs e)
        {
            UnsubscribeFromCaption(subscribedCaption);
        }

        /// <summary>
        /// Hides the base Focus and picks the box that is currently shown.
        /// </summary>
        public new void Focus()
        {
            IInputElement element = IsPlaceholderVisible ? Placeholder : InputText;
            GiveFocus(element);
        }

        private bool IsSelectedTextBold()
        {
            // An empty selection reports no formatting; a selection mixing bold and normal text
            // makes GetPropertyValue return an unset value, which also compares as not bold.
            if (InputText.Selection.IsEmpty)
                return false;

            var fontWeight = new TextRange(InputText.Selection.Start, InputText.Selection.End)
                .GetPropertyValue(TextElement.FontWeightProperty);

            return fontWeight.Equals(FontWeights.Bold);
        }

        private bool IsSelectedTextItalic()
        {
            if (InputText.Selection.IsEmpty)
                return false;

            var fontWeight = new TextRange(InputText.Selection.Start, InputText.Selection.End)
                .GetPropertyValue(TextElement.FontStyleProperty);

            return fontWeight.Equals(FontStyles.Italic);
        }

        private bool IsSelectedTextUnderlined()
        {
            if (InputText.Selection.IsEmpty)
                return false;

            var fontWeight = new TextRange(InputText.Selection.Start, InputText.Selection.End)
                .GetPropertyValue(Inline.TextDecorationsProperty);

            return fontWeight.Equals(TextDecorations.Underline);
        }

        private void OnCaptionChanged(Caption oldCaption, Caption newCaption)
        {
            // The old caption is unsubscribed first, while the handler field still refers to its
            // document handler.
            UnsubscribeFromCaption(oldCaption);
            subscribedCaption = newCaption;

            if (newCaption == null)
            {
                return;
            }

            newCaption.PropertyChanged += Caption_PropertyChanged;
            // Document changes refresh the formatting flags, queued on the control's dispatcher.
            captionDocumentChangedHandler = (_, _) =>
            {
                controlDispatcher.BeginInvoke(new Action(NotifyFormattingPropertiesChanged));
            };
            newCaption.Document.Changed += captionDocumentChangedHandler;
            // Connects the caption document to the rich text box so document operations act on the
            // text shown.
            newCaption.Document.BindToEditor(new ClosedCaptionDocumentEditor(InputText));
            // Only the playhead caption takes focus, and not while the main window reports
            // loading.
            if (newCaption.IsPlayheadCaption && !MainWindow.LoadingState.IsLoading)
            {
                controlDispatcher.BeginInvoke(new Action(Focus));
            }
            NotifyPlaceholderVisibilityChanged();
        }

        private void UnsubscribeFromCaption(Caption caption)
        {
            if (caption == null)
            {
                return;
            }

            caption.PropertyChanged -= Caption_PropertyChanged;
            if (captionDocumentChangedHandler != null)
            {
                caption.Document.Changed -= captionDocumentChangedHandler;
                captionDocumentChangedHandler = null;
            }

            // Clears the record only when it still refers to this caption.
            if (ReferenceEquals(subscribedCaption, caption))
            {
                subscribedCaption = null;
            }
        }

        private IDisposable zoomDisposable;
        private IDisposable scrollDisposable;

        private void ObserveEditorEvents()
        {
            // Previous subscriptions are disposed first, so replacing or clearing Editor leaves no
            // old timeline handlers.
            zoomDisposable?.Dispose();
            scrollDisposable?.Dispose();
            if (this.Editor == null)
            {
                return;
            }

            // Zooming or scrolling the timeline hides the popup, since its placement refers to
            // where the text used to be.
            zoomDisposable = this.Editor.TimelineView.WhenZoomChanged.Subscribe(_ =>
            {
                Dispatcher.BeginInvoke(new Action(HideFormattingPopUp));
            });

            scrollDisposable = this.Editor.TimelineView.WhenScrollChanged.Subscribe(_ =>
            {
                Dispatcher.BeginInvoke(new Action(HideFormattingPopUp));
            });
        }

        private void Caption_PropertyChanged(object sender, PropertyChangedEventArgs arg)
        {
            // Only CaptionState changes from the current caption matter; a late event from a
            // replaced caption is dropped.
            if (arg.PropertyName != nameof(Caption.CaptionState) || !ReferenceEquals(sender, subscribedCaption))
            {
                return;
            }

            controlDispatcher.BeginInvoke(new Action(HandleCaptionStateChanged), DispatcherPriority.Input);
        }

        private void HandleCaptionStateChanged()
        {
            // Re-checked because this runs later than the event; the control may have unloaded or
            // lost its caption in between.
            if (!IsLoaded || subscribedCaption == null)
            {
                return;
            }

            ApplyCaptionStateChange();
            NotifyPlaceholderVisibilityChanged();
        }

        private void ApplyCaptionStateChange()
        {
            if (!IsLoaded || subscribedCaption == null)
            {
                return;
            }

            // While the caption is being edited or its document is loading, the selection is left
            // alone; otherwise the popup closes and the caret collapses to the end of the text.
            if (subscribedCaption.IsEditing || subscribedCaption.Document.Loading)
            {
                return;
            }

            FormattingPopUp.IsOpen = false;
            var endPosition = InputText.Document?.ContentEnd;
            if (endPosition == null)
            {
                return;
            }

            InputText.Selection.Select(endPosition, endPosition);
        }

        private void NotifyPlaceholderVisibilityChanged()
        {
            // Off the control's thread, the method re-posts itself and returns, so the events
            // below are raised on that thread.
            if (!controlDispatcher.CheckAccess())
            {
                controlDispatcher.BeginInvoke(
                    new Action(NotifyPlaceholderVisibilityChanged),
                    DispatcherPriority.Input);
                return;
            }

            OnPropertyChanged(nameof(IsPlaceholderVisible));
            OnPropertyChanged(nameof(IsPlaceholderHidden));

            if (!IsLoaded)
            {
                return;
            }

            // Focus moves only if the control already has it, so switching boxes keeps the
            // keyboard inside the control without taking focus from elsewhere.
            controlDispatcher.BeginInvoke(new Action(() =>
            {
                if (!IsLoaded || !HasFocus)
                {
                    return;
                }

                IInputElement element = IsPlaceholderVisible ? Placeholder : InputText;
                GiveFocus(element);
            }), DispatcherPriority.Input);
        }

        private static void GiveFocus(IInputElement element)
        {
            MainWindow.FocusManager.Focus(element);
        }

        private void Placeholder_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Text typed into the placeholder box is appended to the caption document; marking it
            // handled keeps the placeholder's own text unchanged, and focus moves to the rich text
            // box.
            Caption.Document.Append(e.Text);
            NotifyPlaceholderVisibilityChanged();
            GiveFocus(InputText);
            e.Handled = true;
        }

        private void Placeholder_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Reset Caret index to 0 & remove highlighted text from placeholder.
            if (Placeholder.CaretIndex != 0)
            {
                Placeholder.CaretIndex = 0;
            }

            if (Placeholder.SelectionLength > 0)
            {
                Placeholder.SelectionLength = 0;
            }
        }

        private void Placeholder_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Placeholder text is dynamic, so it's the initial placeholder text that can't be changed (replaced) by caption text.
            if (initialPlaceholderText == null && !string.IsNullOrWhiteSpace(Placeholder.Text))
            {
                initialPlaceholderText = Placeholder.Text;
            }

            // Revert back to initial placeholder text if it has changed (e.g. changed by placeholder caption text).
            if (initialPlaceholderText != null)
            {
                Placeholder.Text = initialPlaceholderText;
            }
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Only Unicode text is taken; if there is none, or reading it throws a COM error, the
            // handler returns and the default paste goes ahead.
            var text = GetPastedText(e);
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            InsertCaptionText(text);
            // Cancelling stops the box's own paste so the text is not inserted twice.
            e.CancelCommand();
        }

        private static string GetPastedText(DataObjectPastingEventArgs e)
        {
            try
            {
                return e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true)
                    ? (string)e.SourceDataObject.GetData(DataFormats.UnicodeText, true)
                        : null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return null;
            }
        }

        private void InsertCaptionText(string text)
        {
            if (Caption == null)
            {
                return;
            }

            Caption.Document.InsertText(text);
            // If the caret is still at the very start after the insert, it is moved to the end of
            // the content.
            if (InputText.CaretPosition == InputText.Document.ContentStart)
            {
                InputText.CaretPosition = InputText.Document.ContentEnd;
            }
            Focus();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void InputText_OnMouseMove(object sender, MouseEventArgs e)
        {
            // Covers a selection made while the pointer was elsewhere: moving the mouse over the
            // box with text selected opens the popup.
            if (!InputText.Selection.IsEmpty)
            {
                if (!FormattingPopUp.IsOpen)
                {
                    ShowFormattingPopUp();
                }
            }
        }

        private void InputText_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            CaretIndex = InputText.CaretPosition;

            if (InputText.Selection.IsEmpty)
            {
                FormattingPopUp.IsOpen = false;
            }
            else
            {
                // A non-empty selection opens the popup only when the pointer is over the box, so
                // a keyboard-only selection waits for the mouse to move in.
                if (InputText.IsMouseOver)
                {
                    ShowFormattingPopUp();
                }
            }
        }

        private void ShowFormattingPopUp()
        {
            // The popup is shown only for a caption in edit mode; otherwise any open popup is
            // closed.
            if (Caption?.IsEditing != true)
            {
                HideFormattingPopUp();
                return;
            }

            var selectionStart = InputText.Selection.Start;
            if (selectionStart == null)
            {
                return;
            }

            var selectionStartRect = selectionStart.GetCharacterRect(LogicalDirection.Forward);
            FormattingPopUp.PlacementRectangle = new Rect(CalculatePopupOriginPoint(selectionStartRect), new Size());
            // Flags are refreshed before opening so the buttons match the current selection.
            NotifyFormattingPropertiesChanged();

            if (!FormattingPopUp.IsOpen)
            {
                FormattingPopUp.IsOpen = true;
            }
        }

        private void HideFormattingPopUp()
        {
            if (!FormattingPopUp.IsOpen)
            {
                return;
            }

            FormattingPopUp.IsOpen = false;
        }

        private static Point CalculatePopupOriginPoint(Rect selectionStartRect)
        {
            // A character rectangle at (10, 40) gives (70, 15) when menus drop right-aligned and
            // (10, 15) otherwise.
            return new Point(
                selectionStartRect.X + (SystemParameters.MenuDropAlignment ? FormattingPopupHorizontalOffset : 0),
                selectionStartRect.Y + FormattingPopupVerticalOffset);
        }

        private void ToggleBoldButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Acting in PreviewMouseDown and marking the event handled stops the button's own
            // mouse handling, so the command runs against the rich text box's current selection.
            EditingCommands.ToggleBold.Execute(null, InputText);
            e.Handled = true;
        }

        private void ToggleItalicButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            EditingCommands.ToggleItalic.Execute(null, InputText);
            e.Handled = true;
        }

        private void ToggleUnderlineButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            EditingCommands.ToggleUnderline.Execute(null, InputText);
            // Underline refreshes the formatting flags immediately after toggling.
            NotifyFormattingPropertiesChanged();
            e.Handled = true;
        }

        private void NotifyFormattingPropertiesChanged()
        {
            // Each getter reads the current selection, so raising these makes bindings recompute
            // them.
            OnPropertyChanged(nameof(IsTextBold));
            OnPropertyChanged(nameof(IsTextItalic));
            OnPropertyChanged(nameof(IsTextUnderlined));
        }
    }
}
