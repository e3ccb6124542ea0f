/*
 * Shows a feedback popup next to a WPF element, sends the typed text to analytics along with the
 * issue's properties and the project id, and then closes. ShowFor builds the view model with an
 * element-based location component, sets the submit command and opens the callout. CreateCallout
 * creates the popup window, which is repositioned when its size changes and dismissed when it
 * loses activation. UpdateLocation tries to place the popup to the right, then above, then to the
 * left, and clamps it inside the screen's working area. DismissCalloutWindow closes the window,
 * unsubscribes events and unchecks the toggle button that opened it.
 */
using Zaldaren.Design.ErrorList.View;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Wpf;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf.ViewModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Point = System.Drawing.Point;

namespace Zaldaren.Design.ErrorList.ViewModel;

public class ShareFeedbackViewModel : NewBadgeCalloutViewModel
{
    private readonly Func<CalloutPositions, Point> offsetFunc;
    private readonly Func<bool> shouldShowFunc;
    private string feedback;
    private ICommand submitFeedbackCommand;
    /// <summary>
    /// The toggle that opened the callout, kept so that dismissal can uncheck it. It may be null.
    /// </summary>
    private ToggleButton button;

    public string Feedback
    {
        get => feedback;
        set
        {
            feedback = value;
            NotifyPropertyChanged(nameof(Feedback));
        }
    }

    public ICommand SubmitFeedbackCommand
    {
        get => submitFeedbackCommand;
        set { submitFeedbackCommand = value; NotifyPropertyChanged(nameof(SubmitFeedbackCommand)); }
    }

    public ShareFeedbackViewModel(Func<System.Windows.Forms.Form> owner, Func<CalloutPositions, Point> offset, Func<bool> shouldShow) : base(owner)
    {
        this.offsetFunc = offset;
        this.shouldShowFunc = shouldShow;
    }

    protected override System.Windows.Window CreateCallout()
    {
        var callout = new ShareFeedbackPopupWindow(this);
        // Placement subtracts the window's ActualWidth and ActualHeight, so any size change has to
        // trigger a new position.
        callout.SizeChanged += (_, __) =>
        {
            UpdateLocation();
        };

        // Clicking away from a visible popup closes it.
        callout.Deactivated += (_, __) =>
        {
            if (callout.IsVisible)
            {
                DismissCalloutWindow();
            }
        };
        return callout;
    }

    protected override bool ShouldCalloutBeShown 
    { 
        // The delegate is evaluated on every read, so visibility follows the caller's condition
        // instead of a stored flag.
        get => shouldShowFunc();
        set => base.ShouldCalloutBeShown = value;
    }

    protected override bool EnableModelessKeyboardInterop => true;

    /// <summary>
    /// Opens the feedback callout beside <paramref name="button"/> for <paramref name="issue"/>. The
    /// feedback sent is tracked with the issue's analytics properties, and the callout closes.
    /// </summary>
    public static void ShowFor(IIssueViewModel issue, UIElement button)
    {
        // The owner is the current main form, the offset is always zero and the callout is always
        // allowed to show.
        var viewModel = new ShareFeedbackViewModel(() => MainFormBase.Current, _ => Point.Empty, () => true)
        {
            BaseLocationComponent = new ElementLocationComponent(button)
        };
        viewModel.SubmitFeedbackCommand = new Command(() =>
        {
            // A null set of issue properties becomes an empty dictionary, so the keys below can
            // still be added.
            var properties = issue.CreateAnalyticsProperties() ?? new Dictionary<string, object>();
            // With no current project file, project_id is sent as an empty string.
            properties["project_id"] = ProjectFile.Current?.Guid.ToString() ?? string.Empty;
            properties["feedbackText"] = viewModel.Feedback?.Trim() ?? string.Empty;
            Zaldaren.Instances.Analytics.Track("Issue Feedback", properties);
            viewModel.DismissCalloutWindow();
        });
        // When the element is not a ToggleButton, the cast yields null and dismissal skips
        // unchecking.
        viewModel.ShowCalloutWindow(button as ToggleButton);
    }

    public void ShowCalloutWindow(ToggleButton toggleButton)
    {
        button = toggleButton;
        ShowCalloutWindow();
    }

    public override void DismissCalloutWindow()
    {
        if (hostWindow is null)
        {
            return;
        }
        if (ShouldCalloutBeShown)
        {
            ShouldCalloutBeShown = false;
        }
        var window = HostWindow;
        // Close runs through the window's Dispatcher, so the call still works when it comes from
        // another thread.
        window.Dispatcher.Invoke(window.Close);
        HostWindow = null;

        UnsubscribeEvents();

        // Unchecking keeps the toggle's state consistent with the closed popup.
        if (button is not null)
        {
            button.IsChecked = false;
        }
    }

    public override void UpdateLocation(object sender, EventArgs e)
    {
        // Nothing moves while the callout is hidden or its anchor is not ready for layout.
        if (!ShouldCalloutBeShown || !IsBaseLocationSatisfiedForShowAndLayout())
        {
            return;
        }

        _ = BaseLocationComponent;

        var standardForm = MainFormBase.Current; 
        if (standardForm is null || !standardForm.Enabled)
        {
            return;
        }

        // Placement is queued on the main form's thread. HostWindow is checked again because the
        // popup may have been dismissed before the delegate runs.
        standardForm.BeginInvoke(() =>
        {
            if (HostWindow is null)
            {
                return;
            }
            var screen = System.Windows.Forms.Screen.FromHandle(Owner.Handle);
            CalloutPositions calloutPosition = CalloutPositions.Right;
            Point offset = offsetFunc(calloutPosition);
            Point locationPoint = BaseLocationComponent.GetLocationFromCalloutPosition(calloutPosition);

            // For Right, the window's bottom-right corner sits on the element's top-right corner.
            // Example: corner (500,300), window 200x150, zero offset gives x=300, y=150.
            double x = locationPoint.X + offset.X - HostWindow.ActualWidth;
            double y = locationPoint.Y + offset.Y - HostWindow.ActualHeight;

            // If it would run off the top of the working area, try Top position.
            if (y < screen.WorkingArea.Top)
            {
                // For Top, the window hangs below the element's bottom-right corner. Continuing
                // the example with a 30-high element, the corner is (500,330), so x=300, y=330.
                calloutPosition = CalloutPositions.Top;
                locationPoint = BaseLocationComponent.GetLocationFromCalloutPosition(calloutPosition);
                offset = offsetFunc(calloutPosition);
                x = locationPoint.X + offset.X - HostWindow.ActualWidth;
                y = locationPoint.Y + offset.Y;
            }

            // If it'd run off the left, try Left.
            if (x < screen.WorkingArea.Left)
            {
                // For Left, the window's top-left corner sits on the element's bottom-left corner.
                calloutPosition = CalloutPositions.Left;
                locationPoint = BaseLocationComponent.GetLocationFromCalloutPosition(calloutPosition);
                offset = offsetFunc(calloutPosition);
                x = locationPoint.X + offset.X;
                y = locationPoint.Y + offset.Y;
            }

            // Clamp so the right side never goes off-screen.
            if (x + HostWindow.ActualWidth > screen.WorkingArea.Right)
            {
                x = (int)(screen.WorkingArea.Right - HostWindow.ActualWidth);
            }

            // Each coordinate is bounded below by 0 and above by the last position that keeps the
            // window inside the working area's right or bottom edge.
            HostWindow.Left = Math.Min(Math.Max(0, x), (int)(screen.WorkingArea.Right - HostWindow.ActualWidth));
            HostWindow.Top = Math.Min(Math.Max(0, y), (int)(screen.WorkingArea.Bottom - HostWindow.ActualHeight));
            // Stores the side that was actually chosen after the fallbacks.
            CalloutPosition = calloutPosition;
            return;
        });
    }

    /// <summary>
    /// Places the callout at a corner of a WPF element (screen coordinates): above it for Right,
    /// below it for Top, below and to the right of its left edge for Left.
    /// </summary>
    private sealed class ElementLocationComponent : ICalloutBaseLocationComponent
    {
        private readonly UIElement element;

        public ElementLocationComponent(UIElement element)
        {
            this.element = element;
            if (element is FrameworkElement frameworkElement)
            {
                // Only a FrameworkElement has SizeChanged. Its resizes are forwarded as
                // UpdateCallout with empty event args.
                frameworkElement.SizeChanged += (sender, _) => UpdateCallout?.Invoke(sender, EventArgs.Empty);
            }
        }

        public event EventHandler UpdateCallout;

        /// <summary>
        /// PointToScreen throws for a visual with no PresentationSource, so the element must also
        /// be connected to one.
        /// </summary>
        public bool Visible() => element.IsVisible && PresentationSource.FromVisual(element) is not null;

        public Point GetLocationFromCalloutPosition(CalloutPositions calloutPosition)
        {
            var size = element.RenderSize;
            // Unknown positions fall back to the element's top-left corner.
            var corner = calloutPosition switch
            {
                CalloutPositions.Right => new System.Windows.Point(size.Width, 0),
                CalloutPositions.Top => new System.Windows.Point(size.Width, size.Height),
                CalloutPositions.Left => new System.Windows.Point(0, size.Height),
                _ => new System.Windows.Point(0, 0),
            };
            // Converts the corner from the element's layout units to screen coordinates.
            var screen = element.PointToScreen(corner);
            // The coordinates are truncated to integers for System.Drawing.Point.
            return new Point((int)screen.X, (int)screen.Y);
        }
    }
}
