/*
 * Base for a selection preview image. It delegates the bitmap, the load-failure flag and Updated
 * to an IBitmapPrimitiveProvider, the enabled state and EnabledChanged to an IEnableable, and the
 * locked overlay to the selection. Subclasses decide the border and what Execute does. Dispose
 * disposes only the bitmap provider.
 */
using System;
using System.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class PreviewImage<T> : IPreviewImage
    {
        /// <summary>
        /// Caps StackCount: a selection of 5 items reports 3, a selection of 2 reports 2, and an
        /// empty one reports 0.
        /// </summary>
        const int MaxStackCount = 3;

        protected readonly ISelection<T> selection;

        readonly IBitmapPrimitiveProvider bitmapPrimitiveProvider;

        protected readonly IExecuter executer;

        readonly IEnableable enableable;

        protected readonly IUrlHandler urlHandler;

        /// <summary>
        /// Adding and removing pass straight through to the enableable, so this class keeps no
        /// handler list of its own.
        /// </summary>
        public event EventHandler EnabledChanged
        {
            add => enableable.EnabledChanged += value;
            remove => enableable.EnabledChanged -= value;
        }

        public event EventHandler Updated
        {
            add => bitmapPrimitiveProvider.Updated += value;
            remove => bitmapPrimitiveProvider.Updated -= value;
        }

        public bool Enabled => enableable.Enabled;

        public int StackCount => Math.Min(selection.Current.Count(), MaxStackCount);

        public BitmapPrimitive BitmapPrimitive => bitmapPrimitiveProvider.BitmapPrimitive;

        public bool FailedToLoadImage => bitmapPrimitiveProvider.FailedToLoadImage;

        public bool ShowLockedOverlayOnHover => selection.IsLocked;

        protected PreviewImage(ISelection<T> selection, IBitmapPrimitiveProvider bitmapPrimitiveProvider, IExecuter executer, IEnableable enableable, IUrlHandler urlHandler)
        {
            this.selection = selection;
            this.bitmapPrimitiveProvider = bitmapPrimitiveProvider;
            this.executer = executer;
            this.enableable = enableable;
            this.urlHandler = urlHandler;
        }

        public void Dispose()
        {
            bitmapPrimitiveProvider.Dispose();
        }

        public abstract bool DrawBorder { get; }

        public abstract void Execute();
    }
}
