// Stand-in for Prism 5 (Microsoft.Practices.Prism.Mvvm, .PubSubEvents and .Commands), which no
// registry here serves. Only the members the installer UIs (039, 063) call: a property-changed base,
// an event aggregator whose events call their subscribers (on the publisher's thread, or posted to
// the synchronization context the aggregator was made on), and a delegate command.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Mvvm
{
    /// <summary>Raises PropertyChanged for a property named by string or by a lambda.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression) =>
            OnPropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
    }
}

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    /// <summary>Base of the events an aggregator hands out.</summary>
    public abstract class EventBase
    {
        internal SynchronizationContext SynchronizationContext { get; set; }
    }

    /// <summary>An event with a payload; subscribers may filter on it.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public void Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread, false, null);

        /// <summary>
        /// A subscriber not kept alive is held through a weak reference to its delegate's target.
        /// </summary>
        public void Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter ?? (_ => true)));
            }
        }

        public void Publish(TPayload payload)
        {
            List<Subscription> current;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.IsAlive);
                current = subscriptions.ToList();
            }

            foreach (var subscription in current)
            {
                var action = subscription.GetAction();
                if (action == null || !subscription.Filter(payload))
                {
                    continue;
                }

                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Post(_ => action(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(_ => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            private readonly Action<TPayload> strongAction;
            private readonly WeakReference target;
            private readonly System.Reflection.MethodInfo method;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepAlive, Predicate<TPayload> filter)
            {
                ThreadOption = threadOption;
                Filter = filter;
                if (keepAlive || action.Target == null)
                {
                    strongAction = action;
                }
                else
                {
                    target = new WeakReference(action.Target);
                    method = action.Method;
                }
            }

            public ThreadOption ThreadOption { get; }

            public Predicate<TPayload> Filter { get; }

            public bool IsAlive => strongAction != null || target.IsAlive;

            public Action<TPayload> GetAction()
            {
                if (strongAction != null)
                {
                    return strongAction;
                }

                var instance = target.Target;
                return instance == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), instance, method);
            }
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>One instance of each event type; UI-thread subscribers run on the context it was made on.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = synchronizationContext };
                    events.Add(typeof(TEventType), existing);
                }

                return (TEventType)existing;
            }
        }
    }
}

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>A command that calls the given delegates.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        public void Execute() => executeMethod();

        public bool CanExecute() => canExecuteMethod();

        bool ICommand.CanExecute(object parameter) => CanExecute();

        void ICommand.Execute(object parameter) => Execute();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
