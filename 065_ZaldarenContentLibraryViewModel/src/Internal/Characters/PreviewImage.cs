/*
 * Adapts an IBitmapPrimitiveProvider to IPreviewImage. The bitmap, the load-failure flag, Updated
 * subscriptions and disposal all pass through to the provider. Execute runs the given executer,
 * and the other display flags are fixed values.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using Drawing.Imaging;

    internal sealed class PreviewImage : IPreviewImage
    {
        private readonly IExecuter executer;
        private readonly IBitmapPrimitiveProvider bitmapPrimitiveProvider;

        public event EventHandler EnabledChanged
        {
            // Enabled is always true and never changes, so handlers are accepted and then dropped.
            add { }
            remove { }
        }

        public event EventHandler Updated
        {
            // Subscribers attach directly to the provider's event; this wrapper keeps no handler
            // list of its own.
            add => bitmapPrimitiveProvider.Updated += value;
            remove => bitmapPrimitiveProvider.Updated -= value;
        }

        public bool Enabled => true;

        public int StackCount => 0;

        public bool DrawBorder => false;

        public BitmapPrimitive BitmapPrimitive => bitmapPrimitiveProvider.BitmapPrimitive;

        public bool FailedToLoadImage => bitmapPrimitiveProvider.FailedToLoadImage;

        public bool ShowLockedOverlayOnHover => false;

        public PreviewImage(IBitmapPrimitiveProvider bitmapPrimitiveProvider, IExecuter executer)
        {
            this.bitmapPrimitiveProvider = bitmapPrimitiveProvider;
            this.executer = executer;
        }

        public void Dispose() => bitmapPrimitiveProvider.Dispose();

        public void Execute() => executer.Execute();
    }
}
