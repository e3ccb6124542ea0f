/*
 * A web product entry whose visibility follows a stream of service toggles. Each emitted toggle
 * set goes to the supplied predicate, and the item becomes Visible when it returns true and
 * Collapsed otherwise. Visibility changes raise PropertyChanged. The subscription is made in the
 * constructor and lasts until Dispose, so owners must dispose the item to stop updates.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ServiceDependentWebProductItem : WebProductItem, INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private Visibility visibility;

        private readonly IDisposable serviceToggleSubscription;

        public override Visibility Visibility
        {
            get => visibility;
            protected set
            {
                // Equal values are ignored, so repeated emissions with the same outcome raise no
                // notification.
                if (visibility == value) return;
                visibility = value;
                OnPropertyChanged();
            }
        }

        public ServiceDependentWebProductItem(
            string name,
            IProductItemLogo productItemLogo,
            InProductContentId inProductContentId,
            IObservable<IServiceToggles> serviceTogglesObservable,
            Func<IServiceToggles, bool> isServiceEnabled)
            : base(name, productItemLogo, inProductContentId)
        {
            // If the observable emits on subscribe, visibility is set before the constructor
            // returns.
            serviceToggleSubscription = serviceTogglesObservable.Subscribe(serviceToggles => Visibility = isServiceEnabled(serviceToggles)
                ? Visibility.Visible
                : Visibility.Collapsed);
        }

        public void Dispose()
        {
            serviceToggleSubscription.Dispose();
        }

        /// <summary>
        /// CallerMemberName supplies "Visibility" when called from its setter.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
