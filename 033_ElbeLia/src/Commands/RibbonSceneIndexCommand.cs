using System;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Forms;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonSceneIndexCommand : BaseCommand, IRibbonPopupCommand
{
    class RibbonSceneIndexPopup : RibbonPopup
    {
        class RibbonSceneIndexMenuItem : RibbonMenuItem
        {
            readonly int sceneIndex;

            public RibbonSceneIndexMenuItem(IScene scene)
            {
                // The index is captured when the item is built, so items built before a reorder
                // keep the old index. PopulateMenu rebuilds them before each popup.
                this.sceneIndex = scene.Index;

                Checked = scene == ProjectProvider.CurrentScene;
                // Indices are zero-based while the labels are one-based. Index 0 shows as "1".
                Text = (sceneIndex + 1).ToString();
            }

            protected override bool OnActivate(Zaldaren.Ribbon.ActivateEventArgs e)
            {
                SetSceneIndex(this.sceneIndex);

                return base.OnActivate(e);
            }

        }

        RibbonMenu? menu;

        protected override void Dispose(bool disposing)
        {
            // The base popup is disposed first, and then the menu this popup owns is released.
            base.Dispose(disposing);

            if (disposing)
            {
                menu?.Dispose();
                menu = null;
            }
        }

        protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
        {
            PopulateMenu();

            base.OnBeforePopup(e);
        }

        private void PopulateMenu()
        {
            if (menu == null)
            {
                menu = new RibbonMenu();
                
                Items.Add(menu);
            }
            
            // Disposable items are collected before Clear, which keeps them reachable so each can
            // be disposed after leaving the menu.
            var disposables = menu.Items.OfType<IDisposable>().ToList();
            
            menu.Items.Clear();
            
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }

            // One item per scene, in project order, marking the current scene as checked.
            foreach (var scene in Project.Scenes)
            {
                menu.Items.Add(new RibbonSceneIndexMenuItem(scene));
            }
        }
    }

    public override string Text //AccMsg
    {
        get { return Resources.ReorderScenesCommandText; }
    }

    public override string ToolTipTitle
    {
        get { return Resources.ReorderScenesCommandTooltip; }
    }

    RibbonSceneIndexPopup? popup;

    public IRibbonPopup Popup
    {
        // The popup is created on first access and kept until Dispose.
        get { return popup ?? (popup = new RibbonSceneIndexPopup()); }
    }

    internal RibbonSceneIndexCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ChangeIndex);

        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged;
    }

    public static void SetSceneIndex(int sceneIndex)
    {
        using (IUndoGroup undoGrouping = UndoManager.BeginUndoGrouping(Resources.ReorderScenesUndoTransaction))
        {
            // The flag is read before the move, so the table of contents follows scene order only
            // if the user never reordered it by hand.
            bool orderChangedByUser = ProgramState.Story.TableOfContents.ItemOrderChangedByUser;

            (ProjectProvider.CurrentScene as ICollectionItem).Index = sceneIndex;

            if (MainForm is exMainForm mainForm)
            {
                // The storyboard is rebound so it shows the new scene order.
                mainForm.StoryBoard.Bind(ProjectProvider.Current, false, false);
            }

            if (!orderChangedByUser)
            {
                // The table of contents joins the same undo group before syncing, so one undo
                // restores both the scene order and the table of contents.
                undoGrouping.Add(ProgramState.Story.TableOfContents);

                ProgramState.Story.TableOfContents.SyncTocToProject();
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            popup?.Dispose();
            popup = null;
        }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = ProjectProvider.CurrentScene != null;
    }
}
