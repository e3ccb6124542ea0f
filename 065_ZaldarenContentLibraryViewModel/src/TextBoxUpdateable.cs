using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms.ViewModel;
using Autofac;

namespace Zaldaren.ContentLibrary.ViewModel
{
    /// <summary>
    /// Raises Updated once typing has paused, instead of once for every keystroke.
    /// </summary>
    internal sealed class TextBoxUpdateable : IUpdateable, System.IDisposable
    {
        public event EventHandler Updated;

        /// <summary>
        /// Typing must pause this long before an update fires; for example, five keys 50 ms apart
        /// give one update 100 ms after the last key.
        /// </summary>
        private static readonly TimeSpan QuietInterval = TimeSpan.FromMilliseconds(100);

        private readonly IScheduler updateScheduler = ContainerFactoryBase.Container.Resolve<IScheduler>();
        private readonly Subject<Unit> updateSubject;
        private readonly IDisposable updateSubscription;

        public TextBoxUpdateable(ITextBox textBox)
        {
            updateSubject = new Subject<Unit>();

            updateSubscription = updateSubject.
                Throttle(QuietInterval).
                ObserveOn(updateScheduler).
                Subscribe(_ => OnUpdated());

            // The handler stays attached to the text box after Dispose, but with the subscription
            // gone it has no effect.
            textBox.TextChanged += delegate { updateSubject.OnNext(Unit.Default); };
        }

        public void Dispose()
        {
            updateSubscription.Dispose();
        }

        private void OnUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
