/*
 * A base view model for chat tools that generate content in the background and report progress as
 * a status message. StartGeneration starts GenerateAsync on the JoinableTaskFactory without
 * awaiting it. GenerateAsync maps slide ids to root slide guids and hands them to the subclass's
 * GenerateAsyncCore. It then turns the import result into a final message. IsWorking drives the
 * tab-stop and shimmer properties.
 */
using Zaldaren;
using ElbeLia.AI.Chat.Context;
using System;
using System.Threading.Tasks;
using System.Windows;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Model.AI;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    internal abstract class ContentGenerationToolViewModelBase<T> : ToolViewModelBase, IMessageControlViewModel
        where T : ContentGenerationArgsBase
    {
        private readonly JoinableTaskFactory jtf;
        protected readonly IAiConnect aiConnect;
        protected readonly IAiContentImporter contentImporter;
        protected readonly ProjectModelHelper projectModelHelper;
        private readonly IChatMessageService chatMessageService;
        protected abstract string GeneratingContentMessage { get; }
        protected abstract string GeneratedContentMessageFormatString { get; }

        private string message;
        public string Message { get => message; set => SetField(ref message, value); }
        /// <summary>
        /// Not a tab stop while work runs; IsWorking raises the change notification for this
        /// property.
        /// </summary>
        public bool IsMessageTabStoppable => !IsWorking;

        private bool messageVisible;
        public bool MessageVisible { get => messageVisible; set => SetField(ref messageVisible, value); }

        private bool isWorking;
        public bool IsWorking
        {
            get => isWorking;
            set
            {
                // Dependent notifications fire only on a real change, so setting the same value
                // twice raises nothing extra.
                if (SetField(ref isWorking, value))
                {
                    OnPropertyChanged(nameof(IsMessageTabStoppable));
                    OnPropertyChanged(nameof(IsStatusShimmering));
                }
            }
        }
        public bool IsStatusShimmering => IsWorking;
        /// <summary>
        /// Read from the system setting on every access, with no change notification.
        /// </summary>
        public bool ActivityAnimationEnabled => SystemParameters.ClientAreaAnimation;

        protected ContentGenerationToolViewModelBase(
            JoinableTaskFactory jtf,
            IAiConnect aiConnect,
            IAiContentImporter contentImporter,
            ProjectModelHelper projectModelHelper,
            IChatMessageService chatMessageService,
            IStorylineContext storylineContext,
            IUndoGroup undoGroup) : base(storylineContext, undoGroup)
        {
            this.jtf = jtf;
            this.aiConnect = aiConnect;
            this.contentImporter = contentImporter;
            this.projectModelHelper = projectModelHelper;
            this.chatMessageService = chatMessageService;
        }

        public void StartGeneration(T args)
        {
            // Forget means the caller does not wait and gets no exception; GenerateAsync catches
            // its own failures.
            jtf.RunAsync(() => GenerateAsync(args)).Forget();
        }

        protected AiProjectExporter GetProjectExporter()
        {
            return new AiProjectExporter(StorylineContext);
        }

        private async Task GenerateAsync(T args)
        {
            try
            {
                IsWorking = true;
                Message = GeneratingContentMessage;
                MessageVisible = true;

                // Task.Delay does not finish synchronously, so with ConfigureAwait(false) the work
                // below continues off the calling context after the status is shown.
                await Task.Delay(100).ConfigureAwait(false);

                var slideGuids = projectModelHelper.GetRootSlideGuidsFromSlideBaseIds(args.SlideIds);

                var result = await GenerateAsyncCore(args, slideGuids).ConfigureAwait(false);

                // On success the format string gets a navigation link in its {0} slot. For
                // example, key "k1" and AddedAs "Slide 2" give <link command="navigate"
                // id="k1">Slide 2</link>. A failure with a null or empty FailureMessage falls back
                // to the generic resource text.
                Message = result.Success
                    ? string.Format(GeneratedContentMessageFormatString,
                        $"<link command=\"navigate\" id=\"{result.SlideUniqueKey}\">{result.AddedAs}</link>")
                    : string.IsNullOrEmpty(result.FailureMessage)
                        ? Properties.Resources.ContentGenerationFailed
                        : result.FailureMessage;

                // Reached only when a result came back; a thrown exception skips the agent reset.
                chatMessageService.ResetAgent();
            }
            catch
            {
                // Any exception, including one from the slide lookup, ends with the generic
                // failure text, and MessageVisible stays true.
                Message = Properties.Resources.ContentGenerationFailed;
            }
            finally
            {
                IsWorking = false;
            }
        }

        protected abstract Task<IAiImportOperationResult> GenerateAsyncCore(T args, System.Collections.Generic.IList<Guid> slideGuids);
    }
}
