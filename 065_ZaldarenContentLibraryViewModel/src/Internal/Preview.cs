/*
 * Base for a preview of the current selection that exposes a display name, an image and an accept
 * button. Initialize must be called exactly once before any of these are read, and the guarded
 * getters and Selection throw NotSupportedException otherwise. Both Initialize and every selection
 * Updated event run the subclass's UpdateCore and then raise Updated. Dispose disposes the image
 * and detaches from the selection, but does not dispose the accept button.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using EventArgs = System.EventArgs;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class Preview<T> : IPreview
    {
        bool initialized;

        string displayName;

        readonly IPreviewImage previewImage;

        readonly IAcceptButton acceptButton;

        readonly ISelection<T> selection;

        readonly IUrlHandler urlHandler;

        readonly IInProductContent inProductContent;

        public string DisplayName
        {
            get
            {
                CheckInitialized();
                return displayName;
            }
            protected set => displayName = value;
        }

        public IPreviewImage Image
        {
            get
            {
                CheckInitialized();
                return previewImage;
            }
        }

        public IAcceptButton Button
        {
            get
            {
                CheckInitialized();
                return acceptButton;
            }
        }

        protected ISelection<T> Selection
        {
            get
            {
                CheckInitialized();
                return selection;
            }
        }

        /// <summary>
        /// Unlike the other members, UrlHandler can be read before Initialize.
        /// </summary>
        protected IUrlHandler UrlHandler => urlHandler;

        public event EventHandler Updated;

        protected Preview(
            IPreviewImage previewImage,
            IAcceptButton acceptButton,
            ISelection<T> selection,
            IUrlHandler urlHandler,
            IInProductContent inProductContent)
        {
            this.previewImage = previewImage;
            this.acceptButton = acceptButton;
            this.selection = selection;
            this.urlHandler = urlHandler;
            this.inProductContent = inProductContent;

            RegisterForEvents();
        }

        public void Dispose()
        {
            previewImage.Dispose();

            UnregisterForEvents();
        }

        public void Initialize()
        {
            if (initialized)
            {
                // A second call throws rather than running UpdateCore again. Later refreshes come
                // only from selection updates.
                throw new NotSupportedException("Preview has already been initialized");
            }

            // The flag is set before Update, so UpdateCore can read the guarded members.
            initialized = true;

            Update();
        }

        public void OpenSubscriptionPage()
        {
            // The returned string must be an absolute URL, because the Uri constructor throws on a
            // relative one.
            var uri = new Uri(inProductContent.GetUrl(InProductContentId.SubscriptionPage, false));

            urlHandler.Open(uri, allowOpenInHostBrowser: true);
        }

        protected void CheckInitialized()
        {
            if (!initialized)
            {
                throw new NotSupportedException("Preview has not been initialized");
            }
        }

        void RegisterForEvents()
        {
            selection.Updated += SelectionOnUpdated;
        }

        void UnregisterForEvents()
        {
            selection.Updated -= SelectionOnUpdated;
        }

        void SelectionOnUpdated(object sender, EventArgs eventArgs)
        {
            Update();
        }

        void Update()
        {
            // UpdateCore runs before Updated is raised, so listeners see the refreshed values.
            UpdateCore();

            NotifyUpdated();
        }

        protected abstract void UpdateCore();

        void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }
    }
}
