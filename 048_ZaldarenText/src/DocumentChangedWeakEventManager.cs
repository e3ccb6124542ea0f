/*
 * Lets code listen to IDocument.Changed without the document holding strong references to its
 * listeners, using WPF's WeakEventManager. AddListener and RemoveListener check their arguments,
 * then pass them to one shared manager instance that CurrentManager creates on first use. The base
 * class calls StartListening when a source gets its first listener and StopListening when it has
 * none left. OnChanged passes each event on to the listeners that are still registered for that
 * document.
 */
using System;
using System.Windows;

namespace Zaldaren.Text;

internal class DocumentChangedWeakEventManager : WeakEventManager
{
    #region Methods

    /// <summary>
    /// Private so that instances come only from CurrentManager, which registers the single shared
    /// instance.
    /// </summary>
    private DocumentChangedWeakEventManager()
    {
    }

    public static void AddListener(IDocument source, IWeakEventListener listener)
    {
        if (source is null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        if (listener is null)
        {
            throw new ArgumentNullException(nameof(listener));
        }

        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(IDocument source, IWeakEventListener listener)
    {
        if (source is null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        if (listener is null)
        {
            throw new ArgumentNullException(nameof(listener));
        }

        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    private static DocumentChangedWeakEventManager CurrentManager
    {
        get
        {
            Type managerType = typeof(DocumentChangedWeakEventManager);
            // GetCurrentManager returns null until an instance has been registered for this type,
            // so the first access creates and stores one.
            var manager = (DocumentChangedWeakEventManager)GetCurrentManager(managerType);
            if (manager is null)
            {
                manager = new DocumentChangedWeakEventManager();
                SetCurrentManager(managerType, manager);
            }
            return manager;
        }
    }

    protected override void StartListening(object source)
    {
        ((IDocument)source).Changed += OnChanged;
    }

    protected override void StopListening(object source)
    {
        ((IDocument)source).Changed -= OnChanged;
    }

    private void OnChanged(object? sender, DocumentChangedEventArgs e)
    {
        DeliverEvent(sender, e);
    }

    #endregion
}
