/*
 * Defines the window view model, which tracks whether the window is active and which page it
 * shows. IsActive changes are pushed to a Subject for WhenIsActiveChanged subscribers before the
 * property-change notification is raised. Setting either property to its current value does
 * nothing. CurrentPage starts at Loading and then follows the page-change notifications.
 */
#nullable disable
using System;
using System.Reactive.Subjects;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class Window : Zaldaren.Wpf.Window, IWindow
    {
        private bool isActive;
        private Page page;
        /// <summary>
        /// This is a plain Subject, so subscribers receive only changes made after they subscribe,
        /// not the current value.
        /// </summary>
        private readonly Subject<bool> whenIsActiveChangedSubject;

        public Window(IPageNotifications pageNotifications)
        {
            page = Page.Loading;
            pageNotifications.PageChanged += (_, args) => CurrentPage = args.Value;
            whenIsActiveChangedSubject = new Subject<bool>();
        }

        public IObservable<bool> WhenIsActiveChanged => whenIsActiveChangedSubject;

        public bool IsActive
        {
            get => isActive;
            set
            {
                if (isActive == value)
                {
                    return;
                }

                isActive = value;
                whenIsActiveChangedSubject.OnNext(isActive);
                NotifyPropertyChanged();
            }
        }

        public Page CurrentPage
        {
            get => page;
            private set
            {
                if (page == value)
                {
                    return;
                }

                page = value;
                NotifyPropertyChanged();
            }
        }
    }
}
