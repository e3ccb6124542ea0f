using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Text;
using ElbeLia.Ai;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.AI.Utils;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    /// <summary>
    /// The chat card of an image tool: follows the tool's progress (generating, the image, the
    /// session the image dialog can reopen) and shows the request's details.
    /// </summary>
    internal abstract class ImageToolViewModelBase : ToolViewModelBase
    {
        protected readonly IAiImageProvider aiImageProvider;
        protected AiImageGenerationSession session;
        protected byte[] imageBytes;

        private readonly ImageToolProgress progress;
        private bool generating;
        private bool addedToMediaLibrary;
        private bool showCancelledMessage;

        protected ImageToolViewModelBase(
            ImageToolProgress progress,
            IStorylineContext storylineContext,
            IAiConnectionHelper aiConnectionHelper,
            AiConnectImagesHelper aiConnectImagesHelper,
            AiAnalyticsHelper aiAnalyticsHelper,
            IScheduler scheduler,
            EditImageIterationService editImageIterationService,
            ProjectModelHelper projectModelHelper,
            IAiGeneratedImageStageService aiGeneratedImageStageService,
            IAiImageEditorLauncher editorLauncher,
            JoinableTaskFactory joinableTaskFactory,
            IChatManager chatManager,
            Lazy<IChatControlViewModel> chatControlViewModel,
            string iterationId,
            string description)
            : base(storylineContext)
        {
            this.progress = progress;
            // The program's insert-AI-image command is its image dialog.
            aiImageProvider = storylineContext.KnownCommands?.InsertAiImage as IAiImageProvider;
            IterationId = iterationId;
            Description = description;
            progress.StateChanged += OnProgressStateChanged;
            ApplyProgressState();
        }

        protected abstract string ImageTaskType { get; }

        protected virtual string ToolName => GetType().Name;

        protected virtual int IterationCount => 1;

        public override string Title => ImageDetailsHeader ?? string.Empty;

        public string IterationId { get; }

        public string Description { get; }

        public string ImageDetailsHeader { get; private set; }

        public string ImageDetailsMarkdown { get; private set; }

        public System.Windows.Media.ImageSource ImageSource => progress.ImageSource;

        public bool Generating
        {
            get => generating;
            private set => SetField(ref generating, value);
        }

        public bool HasImage => imageBytes != null;

        public bool AddedToMediaLibrary
        {
            get => addedToMediaLibrary;
            set => SetField(ref addedToMediaLibrary, value);
        }

        public bool ShowCancelledMessage
        {
            get => showCancelledMessage;
            set => SetField(ref showCancelledMessage, value);
        }

        protected void SetImageDetails(string header, string markdown)
        {
            ImageDetailsHeader = header;
            ImageDetailsMarkdown = markdown;
            NotifyPropertyChanged(nameof(ImageDetailsHeader));
            NotifyPropertyChanged(nameof(ImageDetailsMarkdown));
            NotifyPropertyChanged(nameof(Title));
        }

        /// <summary>
        /// The description, then the custom style when there is one, then the size.
        /// </summary>
        protected static string BuildImageDetailsMarkdown(string description, string customStyle, AiImageSize format)
        {
            var markdown = new StringBuilder(description ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(customStyle))
            {
                markdown.AppendLine().AppendLine().Append(customStyle);
            }

            return markdown.AppendLine().AppendLine().Append(format).ToString();
        }

        /// <summary>
        /// Called from the base constructor too, before a derived class has set its own fields.
        /// </summary>
        protected virtual void ApplyProgressState()
        {
            session = progress.Session;
            imageBytes = progress.ImageBytes;
            Generating = progress.Generating;
            NotifyPropertyChanged(nameof(HasImage));
            NotifyPropertyChanged(nameof(ImageSource));
            UpdateMediaLibraryStatus();
        }

        /// <summary>
        /// Whether the session's image was added to the media library (the image dialog marks it).
        /// </summary>
        protected void UpdateMediaLibraryStatus()
        {
            AddedToMediaLibrary = session?.PrefetchedImages.FirstOrDefault()?.AddedToMediaLibrary ?? false;
        }

        public override void Dispose()
        {
            progress.StateChanged -= OnProgressStateChanged;
            base.Dispose();
        }

        private void OnProgressStateChanged(object sender, EventArgs e) => ApplyProgressState();
    }
}
