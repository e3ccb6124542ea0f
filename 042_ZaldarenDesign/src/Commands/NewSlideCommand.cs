/*
 * Inserts a new slide through the scene and slide selections and makes it the current slide, all
 * inside one undo group named by TransactionName. The two selection helpers are created once per
 * command instance and shared between GetSlideInsertion, which passes them to SlideInsertion, and
 * OnUpdate, which enables the command only when either selection has a current item. Events
 * requests updates on view and current-scene changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System.Linq;
using Zaldaren.Undo;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public class NewSlideCommand : BaseCommand
{
    #region Fields

    private readonly SceneSelection sceneSelection;
    private readonly SlideSelection slideSelection;

    #endregion

    #region Constructor

    protected NewSlideCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.IconInsertSlide);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSceneChanged;

        sceneSelection = new SceneSelection();
        slideSelection = new SlideSelection();
    }

    #endregion

    #region Command Implementions

    public override string Text => Resources.NewSlideCommandText;
    public override string ToolTipTitle => Resources.NewSlideCommandToolTipTitle;

    /// <summary>
    /// Derived classes can override this to give the undo group a different name.
    /// </summary>
    protected virtual string TransactionName => Resources.NewSlideCommandTransactionName;

    #endregion

    #region Implementation

    protected ISlide? GetSlideInsertion(ILayout? layout = null)
    {
        // Returns the first slide the insertion yields, or null when it yields none. A null layout
        // is passed on to SlideSource as is.
        return new SlideInsertion(sceneSelection, slideSelection)
            .Execute(new ProjectFileEvents(ProjectFile), new SlideSource(layout))
            .FirstOrDefault();
    }

    protected override void OnExecute(params object[] values)
    {
        // When UndoManager is null, the using statement receives null, which C# accepts, and the
        // insertion then runs without an undo group.
        using (UndoManager?.BeginUndoGrouping(TransactionName))
        {
            // Create a new slide with an action Insert
            var newSlide = GetSlideInsertion();

            if (newSlide != null)
            {
                ProjectProvider.CurrentSlide = newSlide;
            }
        }
    }

    protected override void OnUpdate()
    {
        // The command is enabled in any view except Design and LayoutEdit, but it is visible only
        // in the Scenes view.
        Enabled = HasProject
                && (View != ViewType.Design && View != ViewType.LayoutEdit)
                && (sceneSelection.Current != null || slideSelection.Current != null);

        Visible = View == ViewType.Scenes;
    }

    #endregion
}
