/*
 * Turns bursts of text-box edits into a single Updated event. Each TextChanged pushes into a
 * subject, and Throttle passes a value only after 100 ms with no further change. The event is then
 * raised on the container's scheduler. Typing five characters 50 ms apart yields one Updated about
 * 100 ms after the last keystroke.
 */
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
    internal sealed class TextBoxUpdateable : IUpdateable, System.IDisposable
    {
        public event EventHandler Updated;

        private static readonly TimeSpan QuietInterval = TimeSpan.FromMilliseconds(100);

        private readonly IScheduler updateScheduler = ContainerFactoryBase.Container.Resolve<IScheduler>();
        private readonly Subject<Unit> updateSubject;
        private readonly IDisposable updateSubscription;
        private readonly ITextBox textBox;

        public TextBoxUpdateable(ITextBox textBox)
        {
            this.textBox = textBox;
            updateSubject = new Subject<Unit>();

            updateSubscription = updateSubject.
                Throttle(QuietInterval).
                ObserveOn(updateScheduler).
                Subscribe(_ => OnUpdated());

            // The handler is detached from the text box in Dispose.
            textBox.TextChanged += OnTextChanged;
        }

        /// <summary>
        /// Detaching first stops new edits from arriving; disposing the subscription then drops any
        /// throttled edit still waiting.
        /// </summary>
        public void Dispose()
        {
            textBox.TextChanged -= OnTextChanged;
            updateSubscription.Dispose();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            updateSubject.OnNext(Unit.Default);
        }

        private void OnUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
