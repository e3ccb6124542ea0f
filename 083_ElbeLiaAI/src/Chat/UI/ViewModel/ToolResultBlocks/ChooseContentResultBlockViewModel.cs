/*
 * Shows the open project's scenes and slides as a checkable tree so the user can pick which slides
 * a chat request covers, then sends that choice as a chat message. The constructor swaps the input
 * watermark, listens for a typed chat and builds the tree. The submit command and a typed chat
 * both end in Submitted, which restores the watermark and stops listening. Tree nodes call back
 * through NotifySelectedChanged so the select-all and submit-enabled states refresh.
 */
using ProjectTreeNode = ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.ProjectTreeNode;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System;
using System.Linq;
using System.Windows.Input;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.UI.View.ToolResultBlocks;
using ElbeLia.AI.Properties;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks
{
    internal sealed class ChooseContentResultBlockViewModel : NotifyPropertyChangedSource, IToolResultBlock, IProjectTreeHost
    {
        public ChooseContentResultBlockViewModel(IStorylineContext storylineContext, IChatMessageService chatMessageService)
        {
            this.chatMessageService = chatMessageService;

            chatMessageService.SetInputWatermarkText(Resources.ChooseContentInputWatermark);

            // The handler stays attached until Submitted runs, so a chat the user submits instead
            // of using this block also closes it.
            chatMessageService.UserChatSubmitted += ChatMessageService_UserChatSubmitted;

            var projectTree = new System.Collections.ObjectModel.ObservableCollection<ProjectTreeNode>();

            // With no open project the tree stays empty; AllSelected then reads true and
            // SubmitEnabled reads false.
            if (storylineContext.Project != null)
            {
                foreach (var scene in storylineContext.Project.Scenes)
                {
                    // Scene nodes get no Id and are never collected on submit; only their slide
                    // children are.
                    var sceneNode = new ProjectTreeNode(scene.DisplayName, this)
                    {
                        Guid = scene.Guid,
                        Selectable = true
                    };

                    foreach (var slide in scene.Slides)
                    {
                        // Every slide starts selected, so submitting without changes covers every
                        // slide in the project.
                        var slideNode = new ProjectTreeNode(slide.DisplayName, this, sceneNode)
                        {
                            Guid = slide.Guid,
                            Id = slide.UniqueKey,
                            Selectable = true,
                            Selected = true
                        };

                        sceneNode.Children.Add(slideNode);
                    }

                    projectTree.Add(sceneNode);
                }
            }

            ProjectTree = projectTree;

            SubmitContentSelectionCommand = new AsyncCommand(async () =>
            {
                // Submitted runs before the message is sent, so the block is marked done even if
                // sending fails.
                Submitted();

                // Only slides whose Selected equals true are collected, in tree order.
                var slideIds = ProjectTree
                    .SelectMany(sceneNode => sceneNode.Children)
                    .Where(slideNode => slideNode.Selected == true)
                    .Select(slideNode => slideNode.Id)
                    .ToList();

                // One slide uses the single-form prompt; three slides format the plural prompt
                // with 3.
                var displayQueryMessage = slideIds.Count == 1 ? Resources.ChooseContentDisplayPromptSingle : string.Format(Resources.ChooseContentDisplayPromptPluralFormatString, slideIds.Count);
                // The hidden prompt carries the slide Ids joined by commas with no spaces, e.g.
                // three Ids a, b and c become a,b,c.
                var queryMessage = string.Format(Resources.ChooseContentHiddenPromptFormatString, string.Join(",", slideIds));

                await chatMessageService.SendChatMessageAsync(displayQueryMessage, queryMessage, Agents.KnownAgent.None).ConfigureAwait(false);
            });
        }

        private System.Collections.ObjectModel.ObservableCollection<ProjectTreeNode> projectTree;

        public System.Collections.ObjectModel.ObservableCollection<ProjectTreeNode> ProjectTree
        {
            get => projectTree;
            set => SetField(ref projectTree, value);
        }

        public ICommand SubmitContentSelectionCommand { get; }

        bool selectionSubmitted = false;
        private readonly IChatMessageService chatMessageService;

        public bool SelectionSubmitted
        {
            get => selectionSubmitted;
            set => SetField(ref selectionSubmitted, value);
        }

        public bool AllSelected
        {
            // A slide counts as selected unless Selected is false, and an empty tree reads as all
            // selected.
            get => ProjectTree
                .SelectMany(sceneNode => sceneNode.Children)
                .All(slideNode => slideNode.Selected != false);

            set
            {
                // Only the top-level scene nodes are assigned; this setter touches no slide node
                // directly.
                foreach (var node in ProjectTree)
                {
                    node.Selected = value;
                }
            }
        }

        public bool SubmitEnabled => ProjectTree
                .SelectMany(sceneNode => sceneNode.Children)
                .Any(slideNode => slideNode.Selected == true);

        /// <summary>
        /// Both arguments are ignored; any node change refreshes both derived properties, which are
        /// recomputed from the whole tree.
        /// </summary>
        public void NotifySelectedChanged(ProjectTreeNode sender, bool selected)
        {
            NotifyPropertyChanged(nameof(AllSelected));
            NotifyPropertyChanged(nameof(SubmitEnabled));
        }

        private void ChatMessageService_UserChatSubmitted(object sender, EventArgs e) => Submitted();
            
        private void Submitted()
        {
            // Restoring the watermark and unsubscribing here stop this block from reacting to
            // later chat submissions.
            SelectionSubmitted = true;
            chatMessageService.RestoreInputWatermarkText();
            chatMessageService.UserChatSubmitted -= ChatMessageService_UserChatSubmitted;
        }
    }
}
