/*
 * Code-behind for the WPF color picker. The constructor creates the view model and gives it two
 * callbacks, one for a picked color and one for a close request. Mouse presses on the spectrum,
 * opacity and saturation/brightness surfaces start a drag that captures the mouse. While it lasts,
 * each move writes the value into the view model, and mouse up or mouse leave commits it by
 * raising ThemeColorPicked. Palette buttons pick at once and drive live preview on hover.
 * Right-click opens the custom palette menu, and Escape requests close. The requestingClose and
 * handlingDoubleClick flags stop picks and drag commits while those events are being raised.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.ThreeSixty.Model;
using WindowsPoint = System.Windows.Point;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker
{
    /// <summary>
    /// Interaction logic for ModernColorPickerControl.xaml
    /// </summary>
    internal partial class ModernColorPickerControl : UserControl, IDisposable
    {
        // Size with opacity option.
        private const int HeightWithOpacity = 328;
        // Size without opacity option.
        private const int StandardHeight = 314;

        /// <summary>
        /// One flag per drag surface. Each is set by a single-click press and cleared on commit, by
        /// mouse up or by mouse leave.
        /// </summary>
        private bool spectrumDragging;
        private bool opacityDragging;
        private bool saturationBrightnessDragging;
        /// <summary>
        /// True only while CloseColorPickerRequested is raised. A pick that fires during close,
        /// such as a text box losing focus, is swallowed.
        /// </summary>
        private bool requestingClose;
        /// <summary>
        /// True only while DoubleClick handlers run. A mouse leave in that time neither commits
        /// drags nor cancels the preview.
        /// </summary>
        private bool handlingDoubleClick;

        /// <summary>
        /// Static, so shared by every instance. It is true from a preview mouse down to the
        /// following preview mouse up, and is also cleared when the control is hidden.
        /// </summary>
        public static bool TakingFocus { get; private set; }

        /// <summary>
        /// When set, a pick also notifies the view model's own subscribers before ThemeColorPicked
        /// is raised.
        /// </summary>
        public bool NotifyViewModelSubscribers { get; set; }

        internal ModernColorPickerControlViewModel ViewModel => (ModernColorPickerControlViewModel)DataContext;

        /// <summary>
        /// Occurs when a color is picked.
        /// </summary>
        public event ThemeColorPickedEventHandler ThemeColorPicked;

        /// <summary>
        /// Occurs when the color picker is double-clicked.
        /// </summary>
        public event EventHandler DoubleClick;

        public event EventHandler CloseColorPickerRequested;
        
        public event EventHandler<EventArgs<bool>> ComboBoxOpened;

        public ModernColorPickerControl(bool supportOpacity, bool supportLivePreview,string context)
        {
            // The ViewModel accessor reads DataContext, so the view model must exist first. The
            // lines after InitializeComponent use the named elements it creates.
            this.DataContext = new ModernColorPickerControlViewModel(NotifyThemeColorPicked, RequestCloseColorPicker, supportOpacity, supportLivePreview,context);
            this.InitializeComponent();
            UpdateHeight(supportOpacity);
            // The image's Width and Height are truncated to whole units for the view model.
            ViewModel.SaturationBrightnessImageSize = new System.Drawing.Size((int)SaturationBrightnessImage.Width, (int)SaturationBrightnessImage.Height);
        }

        /// <summary>
        /// No opacity, no live preview, empty context.
        /// </summary>
        public ModernColorPickerControl() : this(false, false, string.Empty)
        {
            
        }

        public void Dispose()
        {
            // After this, DataContext is null and ViewModel returns null.
            ViewModel?.Dispose();
            this.DataContext = null;
        }

        public void UpdateHeight(bool supportOpacity)
        {
            // The heights are 328 with opacity and 314 without, a difference of 14.
            this.Height = supportOpacity ? HeightWithOpacity : StandardHeight;
        }

        /// <summary>
        /// Sets the specified theme color as the picked one.
        /// </summary>
        /// <param name="themeColor">Color to set as picked one.</param>
        public void UpdateCurrentThemeColor(ThemeColor themeColor)
        {
            this.ViewModel.SetThemeColor(themeColor, true);
        }

        public void FloatColorPicker()
        {
            this.ViewModel.FloatColorPicker();
        }

        internal bool ShouldClosePopup(int msg)
        {
            // Matches the Win32 WM_LBUTTONDBLCLK message.
            const int leftButtonDoubleClick = 0x0203;

            // A double-click keeps the popup open while a combo box or combo item has focus, or
            // while a focused text box is under the mouse. Any other message closes it only once
            // keyboard focus has left this control.
            if (msg == leftButtonDoubleClick)
            {
                if ((Keyboard.FocusedElement is ComboBox || Keyboard.FocusedElement is ComboBoxItem))
                {
                    return false;
                }

                return !(Keyboard.FocusedElement is TextBox textBox && textBox.IsMouseOver);
            }

            return !IsKeyboardFocusWithin;
        }

        private void NotifyThemeColorPicked()
        {
            OnThemeColorPicked();
        }

        private void OnThemeColorPicked()
        {
            // The preview is canceled even when nothing is raised afterwards.
            this.CancelLivePreview();

            // Nothing is raised for an empty color or while a close request is being raised.
            if (ViewModel.CurrentThemeColor == ThemeColor.Empty || requestingClose)
            {
                return;
            }

            if (NotifyViewModelSubscribers)
            {
                ViewModel.NotifyThemeColorPicked();
            }

            ThemeColorPicked?.Invoke(this, new ThemeColorPickedEventArgs(ViewModel.CurrentThemeColor));
        }

        private void OnDoubleClick()
        {
            // The finally block resets the flag even if a handler throws.
            handlingDoubleClick = true;

            try
            {
                DoubleClick?.Invoke(this, System.EventArgs.Empty);
            }
            finally
            {
                handlingDoubleClick = false;
            }
        }

        private void RequestCloseColorPicker()
        {
            // The finally block resets the flag even if a handler throws, so later picks are not
            // swallowed.
            requestingClose = true;

            try
            {
                CloseColorPickerRequested?.Invoke(this, System.EventArgs.Empty);
            }
            finally
            {
                requestingClose = false;
            }
        }

        private void BeginSpectrumDragOperation(MouseButtonEventArgs e)
        {
            // The second press of a double-click starts no drag and captures nothing.
            if (e.ClickCount > 1)
            {
                return;
            }

            spectrumDragging = true;
            // While captured, mouse moves and the release keep reaching this control even outside
            // the canvas.
            SpectrumCanvas.CaptureMouse();
        }

        private void CommitSpectrumDragOperation(MouseEventArgs e)
        {
            // Because of this guard, mouse up and mouse leave can call all three commits, and only
            // the active drag does anything.
            if (!spectrumDragging)
            {
                return;
            }

            this.spectrumDragging = false;
            SpectrumCanvas.ReleaseMouseCapture();
            // The release position is written before raising, so the picked color matches where
            // the button was let go.
            UpdateHueX(e);
            OnThemeColorPicked();
        }

        private void BeginOpacityDragOperation(MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                return;
            }

            opacityDragging = true;
            OpacityCanvas.CaptureMouse();
        }

        private void CommitOpacityDragOperation(MouseEventArgs e)
        {
            if (!opacityDragging)
            {
                return;
            }

            opacityDragging = false;
            OpacityCanvas.ReleaseMouseCapture();
            UpdateOpacityX(e);
            OnThemeColorPicked();
        }

        private void BeginSaturationBrightnessDragOperation(MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                return;
            }

            saturationBrightnessDragging = true;
            SaturationBrightnessImage.CaptureMouse();
        }

        private void CommitSaturationBrightnessDragOperation(MouseEventArgs e)
        {
            if (!saturationBrightnessDragging)
            {
                return;
            }

            saturationBrightnessDragging = false;
            SaturationBrightnessImage.ReleaseMouseCapture();
            UpdateSaturationBrightnessPosition(e);
            OnThemeColorPicked();
        }

        /// <summary>
        /// Cancels an active live preview.
        /// </summary>
        private void CancelLivePreview()
        {
            ViewModel.CancelLivePreview();
        }

        private void UpdateHueX(MouseEventArgs e)
        {
            // Relative to the canvas and truncated to int. While the mouse is captured it can be
            // negative or past the canvas width.
            ViewModel.HueX = (int)e.GetPosition(SpectrumCanvas).X;
        }

        private void UpdateOpacityX(MouseEventArgs e)
        {
            ViewModel.OpacityX = (int)e.GetPosition(OpacityCanvas).X;
        }

        private void UpdateSaturationBrightnessPosition(MouseEventArgs e)
        {
            var windowsPoint = e.GetPosition(SaturationBrightnessImage);
            // Unlike hue and opacity, the point is passed without truncation.
            ViewModel.SaturationBrightnessPoint = windowsPoint;
        }

        private void FormatCombo_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            FormatCombo.IsDropDownOpen = true;
        }

        private void ColorTextBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = (TextBox)sender;

            // Queued on the dispatcher, so SelectAll runs after the current focus event has
            // finished rather than inside it.
            textBox.Dispatcher.BeginInvoke(new Action(() =>
            {
                textBox.SelectAll();
            }));
        }

        private void ColorTextBox_OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Leaving a color text box commits its value as a pick, unless a close request is
            // being raised.
            OnThemeColorPicked();
        }

        private void SaturationBrightnessImage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The value is set before the drag begins, so a click without movement still moves it.
            // The second press of a double-click updates it but starts no drag.
            UpdateSaturationBrightnessPosition(e);
            BeginSaturationBrightnessDragOperation(e);
        }

        private void SpectrumCanvas_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            UpdateHueX(e);
            BeginSpectrumDragOperation(e);
        }

        private void SpectrumPoint_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing the marker itself starts a drag without moving the value.
            BeginSpectrumDragOperation(e);
        }

        private void OpacityCanvas_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.UpdateOpacityX(e);
            BeginOpacityDragOperation(e);
        }

        private void OpacityPoint_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            BeginOpacityDragOperation(e);
        }

        private void ModernColorPickerControl_OnMouseMove(object sender, MouseEventArgs e)
        {
            // Values update live during a drag; ThemeColorPicked waits for the commit.
            if (this.spectrumDragging)
            {
                UpdateHueX(e);
            }

            if (this.opacityDragging)
            {
                UpdateOpacityX(e);
            }

            if (this.saturationBrightnessDragging)
            {
                UpdateSaturationBrightnessPosition(e);
            }
        }

        private void ModernColorPickerControl_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (handlingDoubleClick)
            {
                return;
            }

            CommitSpectrumDragOperation(e);
            CommitOpacityDragOperation(e);
            CommitSaturationBrightnessDragOperation(e);
            // Leaving the control also ends any hover preview.
            CancelLivePreview();
        }

        private void ModernColorPickerControl_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            CommitSpectrumDragOperation(e);
            CommitOpacityDragOperation(e);
            CommitSaturationBrightnessDragOperation(e);
        }

        private void ColorButton_OnClick(object sender, RoutedEventArgs e)
        {
            var themeColor = ((Button)sender).DataContext as ColorPaletteItem;

            // The palette color is set with false rather than true, as UpdateCurrentThemeColor
            // passes.
            ViewModel.SetThemeColor(themeColor.ThemeColor, false);
            OnThemeColorPicked();
        }

        private void ColorButton_OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OnDoubleClick();
        }

        private void ColorButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only buttons whose DataContext is an ILivePreviewItem show or hide a preview.
            if((sender as Control)?.DataContext is ILivePreviewItem livePreviewItem)
            {
                ViewModel.ShowLivePreview(livePreviewItem);
            }
        }

        private void ColorButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if ((sender as Control)?.DataContext is ILivePreviewItem livePreviewItem)
            {
                ViewModel.HideLivePreview(livePreviewItem);
            }
        }

        private void CustomColor_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The custom palette menu is offered only while the project palette is hidden.
            if (this.ViewModel.ProjectColorPaletteVisible)
            {
                return;
            }

            Button customColor = ((Button)sender);

            ColorPaletteItem context = customColor.DataContext as ColorPaletteItem;

            var colorPaletteGridSize = this.ColorPaletteGrid.RenderSize;

            // The button's top-left corner in ColorPaletteGrid coordinates.
            WindowsPoint internalPos = customColor.TransformToAncestor(this.ColorPaletteGrid).Transform(new WindowsPoint(0, 0));

            this.ViewModel.ShowCustomPaletteItemMenu(context, internalPos, colorPaletteGridSize, MeasureMenu());

            // Each menu item is measured against the grid's render size, and the result takes the
            // widest width and the tallest height. For example, items of 80x20 and 120x24 give
            // 120x24.
            Size MeasureMenu()
            {
                double maxWidth = 0;
                double maxHeight = 0;

                foreach (MenuItem menuItem in ColorPaletteMenu.Items)
                {
                    menuItem.Measure(ColorPaletteGrid.RenderSize);
                    maxWidth = Math.Max(maxWidth, menuItem.DesiredSize.Width);
                    maxHeight = Math.Max(maxHeight, menuItem.DesiredSize.Height);
                }

                return new Size(maxWidth, maxHeight);
            }
        }
        

        private void ModernColorPickerControl_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any press closes the custom palette menu, and a second click raises DoubleClick.
            this.ViewModel.CustomPaletteItemContextVisible = false;

            if (e.ClickCount == 2)
            {
                OnDoubleClick();
            }
        }


        private void ScrollViewer_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ViewModel.CustomPaletteItemContextVisible = false;
        }

        private void ModernColorPickerControl_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TakingFocus = true;
        }

        private void ModernColorPickerControl_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            TakingFocus = false;
        }
        /// <summary>
        /// Clearing here means the static flag is not left set if the release never reaches this
        /// control.
        /// </summary>
        private void ModernColorPickerControl_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                TakingFocus = false;
                CancelLivePreview();
            }
        }
        
        private void ModernColorPickerControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape takes the same close path as the view model's close callback.
            if (e.Key == Key.Escape)
            {
                RequestCloseColorPicker();
            }
        }

        private void ModernColorPickerControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Software rendering is forced for the whole HwndSource presenting this control, and
            // only when it is presented through one.
            if (PresentationSource.FromVisual(this) is System.Windows.Interop.HwndSource hwndSource)
            {
                hwndSource.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
        }
        
        private void PaletteCombo_OnDropDownOpened(object sender, System.EventArgs e)
        {
            // True reports the drop-down opened and false reports it closed.
            ComboBoxOpened?.Invoke(this, new EventArgs<bool>(true));
        }

        private void PaletteCombo_OnDropDownClosed(object sender, System.EventArgs e)
        {
            ComboBoxOpened?.Invoke(this, new EventArgs<bool>(false));
        }
    }
}
