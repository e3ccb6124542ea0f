using System;
using System.Drawing;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf.ViewModel
{
    /// <summary>
    /// A callout window beside a place of the main window (its BaseLocationComponent): shown while
    /// ShouldCalloutBeShown holds and the place is there, moved with its owner form, closed by
    /// DismissCalloutWindow or CloseCalloutCommand.
    /// </summary>
    public class NewBadgeCalloutViewModel : NotifyPropertyChangedSource, ICallout
    {
        private readonly Func<System.Windows.Forms.Form> ownerFunc;
        private ICalloutBaseLocationComponent baseLocationComponent;
        private System.Windows.Forms.Form subscribedOwner;
        private string title;
        private string content;
        private bool shouldCalloutBeShown = true;
        private bool disposed;

        protected System.Windows.Window hostWindow;

        public NewBadgeCalloutViewModel(Func<System.Windows.Forms.Form> owner)
        {
            ownerFunc = owner;
            CloseCalloutCommand = new Command(_ => DismissCalloutWindow());
        }

        /// <summary>The open callout window, or null.</summary>
        protected System.Windows.Window HostWindow
        {
            get => hostWindow;
            set => hostWindow = value;
        }

        /// <summary>The form the callout belongs to; null when it has none (yet).</summary>
        protected System.Windows.Forms.Form Owner => ownerFunc?.Invoke();

        public ICalloutBaseLocationComponent BaseLocationComponent
        {
            get => baseLocationComponent;
            set
            {
                UnsubscribeEvents();
                baseLocationComponent = value;
                SubscribeEvents();
            }
        }

        public virtual System.Drawing.Point Offset { get; set; }

        public CalloutPositions CalloutPosition { get; set; }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        public string Content
        {
            get => content;
            set
            {
                content = value;
                NotifyPropertyChanged(nameof(Content));
            }
        }

        public FeatureBadgeType BadgeType { get; set; }

        public InProductContentId InProductContentFeedbackId { get; set; }

        /// <summary>The help content that the callout's learn-more link opens.</summary>
        public InProductContentId InProductContentId { get; set; } = InProductContentId.NewDevExperience;

        /// <summary>The text of the learn-more link; without it the link is hidden.</summary>
        public string LearnMoreLabelText { get; set; }

        /// <summary>Closes the callout; the parameter names the button that closed it.</summary>
        public ICommand CloseCalloutCommand { get; }

        protected virtual bool ShouldCalloutBeShown
        {
            get => shouldCalloutBeShown;
            set => shouldCalloutBeShown = value;
        }

        /// <summary>Whether the window takes keyboard input while the WinForms main window runs.</summary>
        protected virtual bool EnableModelessKeyboardInterop => false;

        protected virtual bool IsBaseLocationSatisfiedForShowAndLayout()
        {
            return BaseLocationComponent is not null && BaseLocationComponent.Visible();
        }

        protected virtual System.Windows.Window CreateCallout() => new NewBadgeCallout(this);

        public void ShowCalloutWindow()
        {
            if (disposed || !ShouldCalloutBeShown || !IsBaseLocationSatisfiedForShowAndLayout())
            {
                return;
            }

            if (hostWindow is null)
            {
                var window = CreateCallout();
                if (EnableModelessKeyboardInterop)
                {
                    ElementHost.EnableModelessKeyboardInterop(window);
                }

                var owner = Owner;
                if (owner is { IsHandleCreated: true })
                {
                    new WindowInteropHelper(window).Owner = owner.Handle;
                }

                HostWindow = window;
                OnCalloutShown();
            }

            hostWindow.Show();
            UpdateLocation();
        }

        /// <summary>Called once each time a new callout window is opened.</summary>
        protected virtual void OnCalloutShown()
        {
        }

        public virtual void DismissCalloutWindow()
        {
            ShouldCalloutBeShown = false;
            if (hostWindow is null)
            {
                return;
            }

            var window = hostWindow;
            window.Dispatcher.Invoke(window.Close);
            HostWindow = null;
            ResetTooltipTracking();
            UnsubscribeEvents();
        }

        public void DismissCalloutWindow(object sender, EventArgs e) => DismissCalloutWindow();

        public void UpdateLocation() => UpdateLocation(this, EventArgs.Empty);

        /// <summary>
        /// Places the window at its base location's point for CalloutPosition plus Offset.
        /// </summary>
        public virtual void UpdateLocation(object sender, EventArgs e)
        {
            if (hostWindow is null || !ShouldCalloutBeShown || !IsBaseLocationSatisfiedForShowAndLayout())
            {
                return;
            }

            var location = BaseLocationComponent.GetLocationFromCalloutPosition(CalloutPosition);
            hostWindow.Left = location.X + Offset.X;
            hostWindow.Top = location.Y + Offset.Y;
        }

        /// <summary>
        /// The base location or the view changed: the callout is shown (and placed) when it may be,
        /// and hidden while its place is gone.
        /// </summary>
        protected void DisplayHostWindow(object sender, EventArgs e)
        {
            if (ShouldCalloutBeShown && IsBaseLocationSatisfiedForShowAndLayout())
            {
                ShowCalloutWindow();
            }
            else
            {
                hostWindow?.Hide();
            }
        }

        /// <summary>Forgets that the open callout was reported, so the next one is reported again.</summary>
        protected virtual void ResetTooltipTracking()
        {
        }

        protected void SubscribeEvents()
        {
            if (BaseLocationComponent is not null)
            {
                BaseLocationComponent.UpdateCallout += DisplayHostWindow;
            }

            var owner = Owner;
            if (owner is not null)
            {
                owner.Move += UpdateLocation;
                owner.Resize += UpdateLocation;
                if (owner is IViewChangedSource viewChangedSource)
                {
                    viewChangedSource.ViewChanged += DisplayHostWindow;
                }

                subscribedOwner = owner;
            }
        }

        protected void UnsubscribeEvents()
        {
            if (BaseLocationComponent is not null)
            {
                BaseLocationComponent.UpdateCallout -= DisplayHostWindow;
            }

            foreach (var owner in new[] { subscribedOwner, Owner })
            {
                if (owner is null)
                {
                    continue;
                }

                owner.Move -= UpdateLocation;
                owner.Resize -= UpdateLocation;
                if (owner is IViewChangedSource viewChangedSource)
                {
                    viewChangedSource.ViewChanged -= DisplayHostWindow;
                }
            }

            subscribedOwner = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            if (disposing)
            {
                UnsubscribeEvents();
                var window = hostWindow;
                HostWindow = null;
                window?.Dispatcher.Invoke(window.Close);
            }
        }
    }
}
