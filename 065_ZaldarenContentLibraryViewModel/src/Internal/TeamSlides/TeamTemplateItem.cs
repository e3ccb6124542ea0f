/*
 * List item for one team template, adding rename, delete, selection and a context menu to the base
 * team-slides item. Rename calls are passed to an IRenameable built by the injected factory. The
 * factory receives RenameAsync as the action that performs the rename. Delete runs the injected
 * function as is. The display text is the template name with line breaks removed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal sealed class TeamTemplateItem : TeamSlidesItem, ITeamTemplateItem, IRenameable
    {
        private readonly ITeamSlides teamSlides;
        private readonly ITeamSlidesManifest teamSlidesManifest;
        private readonly ITeamTemplate teamTemplate;
        private readonly Func<Task> deleteAsyncFunc;

        private readonly IRenameable renameable;

        /// <summary>
        /// Subscriptions go straight to the renameable, so the sender of the event is the
        /// renameable, not this item.
        /// </summary>
        public event EventHandler<EventArgs<bool>> RenameStateChanged
        {
            add => renameable.RenameStateChanged += value;
            remove => renameable.RenameStateChanged -= value;
        }

        public override string Id => teamTemplate.Id;
        public bool IsRenaming => renameable.IsRenaming;
        public int SlideCount => teamTemplate.Slides.Count();

        public TeamTemplateItem(
            IExecuter executer,
            IBitmapPrimitiveProvider bitmapPrimitiveProvider,
            ISelection<string> selection,
            ITeamSlides teamSlides,
            ITeamSlidesManifest teamSlidesManifest,
            ITeamTemplate teamTemplate,
            Func<Task> deleteAsyncFunc,
            Func<Func<string, Task>, IRenameable> renameableFactory
        ) : base(executer, bitmapPrimitiveProvider, selection, teamTemplate)
        {
            this.teamSlides = teamSlides;
            this.teamSlidesManifest = teamSlidesManifest;
            this.teamTemplate = teamTemplate;
            this.deleteAsyncFunc = deleteAsyncFunc;
            renameable = renameableFactory(RenameAsync);
        }

        public void InitializeContextMenu(IContextMenuItem[] contextMenuItems)
        {
            ContextMenuItems = contextMenuItems;
        }
        public void StartRename()
        {
            renameable.StartRename();
        }

        public Task CommitRenameAsync(string newName)
        {
            return renameable.CommitRenameAsync(newName);
        }

        public void CancelRename()
        {
            renameable.CancelRename();
        }

        public Task DeleteAsync()
        {
            return deleteAsyncFunc();
        }

        /// <summary>
        /// Replaces the current selection with this template's Id rather than adding to it.
        /// </summary>
        public override void Select()
        {
            selection.Set(Id);
        }

        protected override string GetDisplayText()
        {
            return teamTemplate.Name.StripLineBreaks();
        }

        /// <summary>
        /// The remote rename runs first and the local manifest is updated only after it completes,
        /// so if it throws the manifest keeps the old name.
        /// </summary>
        private async Task RenameAsync(string newName)
        {
            await teamSlides.RenameTemplateAsync(teamTemplate.Id, newName);

            teamSlidesManifest.RenameTemplate(teamTemplate.Id, newName);
        }
    }
}
