using Zaldaren;
using NavigateCommand = ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.NavigateCommand;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Model.AI;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args.ContentGenerators;
using ElbeLia.AI.Chat.UI.View.ToolResultBlocks;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks
{
    internal abstract class ContentGenerationToolResultBlockViewModelBase<T> : NotifyPropertyChangedSource, IToolResultBlock, IMessageControlViewModel where T : ContentGenerationArgsBase
    {
        private readonly JoinableTaskFactory jtf;
        private readonly IStorylineContext storylineContext;
        protected readonly IAiConnect aiConnect;
        protected readonly IAiContentImporter contentImporter;
        protected readonly ProjectModelHelper projectModelHelper;
        private readonly IChatMessageService chatMessageService;
        private string message;
        private bool messageVisible;
        private bool isWorking;

        protected ContentGenerationToolResultBlockViewModelBase(
            JoinableTaskFactory jtf,
            IStorylineContext storylineContext,
            IAiConnect aiConnect,
            IAiContentImporter contentImporter,
            ProjectModelHelper projectModelHelper,
            IChatMessageService chatMessageService)
        {
            this.jtf = jtf;
            this.storylineContext = storylineContext;
            this.aiConnect = aiConnect;
            this.contentImporter = contentImporter;
            this.projectModelHelper = projectModelHelper;
            this.chatMessageService = chatMessageService;
            Navigate = new NavigateCommand(storylineContext);
        }

        /// <summary>
        /// Generation is started without waiting; GenerateAsync catches every exception itself, so
        /// nothing escapes the forgotten task. The undo group is not used here.
        /// </summary>
        public void StartGeneration(T args, IUndoGroup undoGroup)
        {
            jtf.RunAsync(() => GenerateAsync(args)).Forget();
        }

        protected abstract string GeneratingContentMessage { get; }

        protected abstract string GeneratedContentMessageFormatString { get; }

        protected abstract Task<IAiImportOperationResult> GenerateAsyncCore(T args, IList<Guid> slideGuids);

        public string Message
        {
            get => message;
            set => SetField(ref message, value);
        }

        /// <summary>
        /// The message is kept out of tab order while generation is in progress.
        /// </summary>
        public bool IsMessageTabStoppable => !IsWorking;

        public bool MessageVisible
        {
            get => messageVisible;
            set => SetField(ref messageVisible, value);
        }

        public bool IsWorking
        {
            get => isWorking;
            set
            {
                // SetField returns true only when the value changed, so the dependent notification
                // is raised only then.
                if (SetField(ref isWorking, value))
                {
                    OnPropertyChanged(nameof(IsMessageTabStoppable));
                    OnPropertyChanged(nameof(IsStatusShimmering));
                }
            }
        }

        public bool IsStatusShimmering => IsWorking;

        public bool ActivityAnimationEnabled => System.Windows.SystemParameters.ClientAreaAnimation;

        public NavigateCommand Navigate { get; }

        protected AiProjectExporter GetProjectExporter() => new AiProjectExporter(storylineContext);

        private async Task GenerateAsync(T args)
        {
            try
            {
                IsWorking = true;
                Message = GeneratingContentMessage;
                MessageVisible = true;
                // Short pause after showing the working message, with the UI state already set
                // before the work starts.
                await Task.Delay(100).ConfigureAwait(false);

                // Maps the requested slide ids to root slide guids before the derived generator
                // runs.
                var guids = projectModelHelper.GetRootSlideGuidsFromSlideBaseIds(args.SlideIds);
                var result = await GenerateAsyncCore(args, guids).ConfigureAwait(false);

                // On failure the service message is shown, or the generic one when it is null or
                // empty. On success the message embeds a link such as
                // "[name](command:Navigate?guid)", whose command name must match the Navigate
                // property.
                Message = !result.Success ? 
                    (Message = string.IsNullOrEmpty(result.FailureMessage) ? Resources.ContentGenerationFailed : result.FailureMessage) : 
                    string.Format(GeneratedContentMessageFormatString, $"[{result.AddedAs}](command:{nameof(Navigate)}?{result.SlideGuid})");

                // Runs only after a result was produced; the catch path leaves the agent
                // unchanged.
                chatMessageService.ResetAgent();
            }
            catch
            {
                //must not throw
                Message = Resources.ContentGenerationFailed;
            }
            finally
            {
                // Cleared on every path, including failure, so the message becomes tab-stoppable
                // again.
                IsWorking = false;
            }
        }
    }
}
