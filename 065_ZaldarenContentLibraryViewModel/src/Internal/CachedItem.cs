/*
 * Base for list items whose image and load-failure state come from a bitmap provider, while
 * subclasses supply display text, border, selection and execution rules. WhenUpdated merges two
 * events into one stream of Unit values: the provider's Updated event and the item's own, which
 * subclasses raise through NotifyUpdated.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class CachedItem : IItem
    {
        private string displayText;
        private readonly IExecuter executer;
        private readonly IBitmapPrimitiveProvider bitmapPrimitiveProvider;

        public BitmapPrimitive BitmapPrimitive => this.bitmapPrimitiveProvider.BitmapPrimitive;
        public bool FailedToLoadImage => this.bitmapPrimitiveProvider.FailedToLoadImage;
        /// <summary>
        /// Computed on first read and kept; if GetDisplayText returns null, it is called again on
        /// every read.
        /// </summary>
        public string DisplayText => this.displayText ?? (this.displayText = this.GetDisplayText());

        public virtual string SortingText => this.DisplayText;

        public IObservable<Unit> WhenUpdated { get; }
        protected virtual bool CanExecute => true;

        protected CachedItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider)
        {
            this.executer = executer;
            this.bitmapPrimitiveProvider = bitmapPrimitiveProvider;
            // Each subscriber to WhenUpdated attaches its own handlers to both events, and
            // disposing that subscription detaches them.
            this.WhenUpdated = Observable.Merge(
                    Observable.FromEventPattern(handler => bitmapPrimitiveProvider.Updated += handler, handler => bitmapPrimitiveProvider.Updated -= handler),
                    Observable.FromEventPattern(handler => this.Updated += handler, handler => this.Updated -= handler))
                .Select(_ => Unit.Default);
        }

        public abstract bool DrawBorder { get; }
        public abstract bool Selected { get; }

        /// <summary>
        /// Disposing the item also disposes its provider, so the provider belongs to this item
        /// alone.
        /// </summary>
        public virtual void Dispose()
        {
            this.bitmapPrimitiveProvider.Dispose();
        }

        public abstract void Select();
        public virtual void Deselect() { }

        /// <summary>
        /// Does nothing when a subclass reports CanExecute as false.
        /// </summary>
        public void Execute()
        {
            if (this.CanExecute)
            {
                this.executer.Execute();
            }
        }

        protected void NotifyUpdated()
        {
            this.OnUpdated(EventArgs.Empty);
        }

        private event EventHandler Updated;

        protected abstract string GetDisplayText();

        private void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }
    }
}
