using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Zaldaren.Design.ErrorList.ViewModel;

/// <summary>
/// An observable collection whose change notifications can be held back while many items are added
/// and removed: the views then refresh once, with a reset, when the last suspension ends.
/// </summary>
public class SuspendableObservableCollection<T> : ObservableCollection<T>
{
    private int suspendCount;
    private bool changedWhileSuspended;

    /// <summary>
    /// Holds back the notifications until the returned object is disposed. Suspensions nest.
    /// </summary>
    public IDisposable SuspendEvents()
    {
        suspendCount++;
        return new Resumer(this);
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        if (suspendCount > 0)
        {
            changedWhileSuspended = true;
            return;
        }
        base.OnCollectionChanged(e);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (suspendCount > 0)
        {
            changedWhileSuspended = true;
            return;
        }
        base.OnPropertyChanged(e);
    }

    private void Resume()
    {
        if (--suspendCount > 0 || !changedWhileSuspended)
        {
            return;
        }
        changedWhileSuspended = false;
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    private sealed class Resumer(SuspendableObservableCollection<T> collection) : IDisposable
    {
        private SuspendableObservableCollection<T> owner = collection;

        public void Dispose()
        {
            owner?.Resume();
            owner = null;
        }
    }
}
