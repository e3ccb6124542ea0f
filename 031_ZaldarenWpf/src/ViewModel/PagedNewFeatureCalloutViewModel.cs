using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Wpf.Properties;
using Zaldaren.Wpf.View;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Wpf.ViewModel
{
    /// <summary>
    /// A <see cref="NewFeatureCalloutViewModel"/> specialised for paged content. It inherits the windowing
    /// and lifecycle plumbing of its base and adds page cycling with back/next navigation.
    /// </summary>
    /// <remarks>
    /// Dependencies (owner form, offset, standard analytics) are passed through to the base constructor.
    /// </remarks>
    public class PagedNewFeatureCalloutViewModel : NewFeatureCalloutViewModel
    {
        private readonly Command backCommand;
        /// <summary>
        /// Starts empty rather than null so Pages.Count can be read before any pages are assigned.
        /// </summary>
        private IReadOnlyList<CalloutPage> fp = Array.Empty<CalloutPage>();

        /// <summary>
        /// Initialises a new instance of the <see cref="PagedNewFeatureCalloutViewModel"/> class.
        /// </summary>
        public PagedNewFeatureCalloutViewModel(
            Func<System.Windows.Forms.Form> owner,
            Func<Enums.CalloutPositions, System.Drawing.Point> offset,
            Func<bool> shouldShow,
            ISettingPersistence settingPersistence,
            IStandardAnalytics standardAnalytics)
            : base(owner, offset, shouldShow, settingPersistence, standardAnalytics)
        {
            // Back is disabled on the first page; Next stays enabled everywhere because on the
            // last page it closes the callout.
            backCommand = new Command(GoBack, () => !IsFirstPage);
            NextCommand = new Command(GoNext);
            ContentActionCommand = new Command(OnContentAction);
        }

        /// <summary>
        /// The ordered pages. Setting (or resetting) the pages jumps back to the first page.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if <paramref name="value"/> is null or empty.</exception>
        public IReadOnlyList<CalloutPage> Pages
        {
            get => fp;
            set
            {
                if (value == null || value.Count == 0)
                {
                    throw new ArgumentException("A paged callout needs at least one page.", nameof(value));
                }

                fp = value;
                // Replacing the pages always restarts at the first page, because the previous
                // index may not exist in the new list.
                CurrentPageIndex = 0;
                ApplyCurrentPage();
            }
        }

        /// <summary>
        /// Optional callback that returns the pages to flip through when the callout window is shown. If set,
        /// it takes precedence over the assigned <see cref="Pages"/>, so the pages are resolved at the moment
        /// of display rather than once up front.
        /// </summary>
        public Func<IReadOnlyList<CalloutPage>> PagesProvider { get; init; }

        /// <summary>
        /// The 0-based index of the page currently showing; changed through the navigation commands.
        /// </summary>
        public int CurrentPageIndex { get; private set; }

        /// <summary>
        /// Steps back to the previous page on the existing window (does nothing on the first page).
        /// </summary>
        public ICommand BackCommand => backCommand;

        /// <summary>
        /// Steps to the next page on the existing window, or — on the last page — closes the callout
        /// (treated as the user acknowledging it).
        /// </summary>
        public ICommand NextCommand { get; }

        /// <summary>
        /// Handles actions raised by inline page content. The command parameter is forwarded to the
        /// current page's <see cref="CalloutPage.OnContentAction"/> callback.
        /// </summary>
        public ICommand ContentActionCommand { get; }

        /// <summary>
        /// The counter text shown alongside the pages, for example "5 of 26".
        /// </summary>
        public string PageCounterText => string.Format(
            CultureInfo.CurrentCulture,
            Properties.Resources.CalloutWindowPageCounterText,
            CurrentPageIndex + 1,
            Pages.Count);

        /// <summary>
        /// Visibility of the back affordance for the current page: hidden on the first page.
        /// </summary>
        public Visibility BackButtonVisibility => IsFirstPage ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// The text for the next/acknowledge control: the acknowledgement text on the last page and the
        /// next text on every other page. Re-resolved on each page change.
        /// </summary>
        public string NextButtonText => IsLastPage ? Properties.Resources.CalloutWindowGotItButtonText : Properties.Resources.CalloutWindowNextButtonText;

        private bool IsFirstPage => CurrentPageIndex == 0;

        /// <summary>
        /// Uses &gt;= rather than == so that with no pages (Count 0, index 0) this reports true,
        /// and GoNext closes instead of advancing past an empty list.
        /// </summary>
        private bool IsLastPage => CurrentPageIndex >= Pages.Count - 1;

        /// <summary>
        /// Creates the paged callout window, first refreshing <see cref="Pages"/> from the
        /// <see cref="PagesProvider"/> (when set). Without a provider the pre-set
        /// <see cref="Pages"/> are used as-is.
        /// </summary>
        protected override System.Windows.Window CreateCalloutWindow()
        {
            PreparePagesForNewWindow();
            return new PagedNewFeatureCallout(this);
        }

        /// <summary>
        /// Refreshes <see cref="Pages"/> from the <see cref="PagesProvider"/> immediately before each new
        /// callout window is shown.
        /// </summary>
        internal void PreparePagesForNewWindow()
        {
            if (PagesProvider != null)
            {
                // Going through the Pages setter means a provider that returns null or an empty
                // list throws ArgumentException here, before any window is created, and the index
                // is reset to the first page.
                Pages = PagesProvider();
                return;
            }

            // Without a provider, a new window starts on the first page of the unchanged pages
            // rather than on the page where the previous window was closed.
            if (Pages.Count > 0 && CurrentPageIndex != 0)
            {
                CurrentPageIndex = 0;
                ApplyCurrentPage();
            }
        }

        /// <summary>
        /// Steps back to the previous page (does nothing on the first page, where the command is disabled).
        /// </summary>
        private void GoBack()
        {
            // The command's CanExecute already blocks this on the first page, but Execute can
            // still be called directly, so the guard keeps the index from going negative.
            if (IsFirstPage)
            {
                return;
            }

            CurrentPageIndex--;
            ApplyCurrentPage();
        }

        /// <summary>
        /// Steps to the next page, or — on the last page — closes the callout as acknowledged.
        /// </summary>
        private void GoNext()
        {
            if (IsLastPage)
            {
                // On the last page Next acts as the acknowledgement; the index is not advanced, so
                // it never reaches Pages.Count.
                CloseCalloutCommand.Execute("got_it");
                return;
            }

            CurrentPageIndex++;
            ApplyCurrentPage();
        }

        /// <summary>
        /// Handles an inline content action by forwarding its value to the current page.
        /// </summary>
        private void OnContentAction(object parameter)
        {
            // Only int parameters are forwarded; anything else from the content is ignored. The
            // int is passed to the current page's callback, not used to change pages.
            if (parameter is int pageIndex)
            {
                Pages[CurrentPageIndex].OnContentAction?.Invoke(pageIndex);
            }
        }

        private void ApplyCurrentPage()
        {
            // CurrentPageIndex is kept within 0..Pages.Count-1 by the navigation guards and the
            // resets in the Pages setter, so this indexer does not go out of range once pages are
            // assigned.
            var page = Pages[CurrentPageIndex];
            Title = page.Title;
            Content = page.Content;
            // Title and Content raise their own notifications through the base; the derived values
            // below are recomputed from the new index and raised explicitly because nothing else
            // notifies them.
            NotifyPropertyChanged(nameof(CurrentPageIndex));
            NotifyPropertyChanged(nameof(PageCounterText));
            NotifyPropertyChanged(nameof(BackButtonVisibility));
            NotifyPropertyChanged(nameof(NextButtonText));
            // The back command's enabled state depends on IsFirstPage, so it must be re-queried
            // after every index change or the button stays enabled or disabled from the previous
            // page.
            backCommand.NotifyCanExecuteChanged();
        }
    }
}
