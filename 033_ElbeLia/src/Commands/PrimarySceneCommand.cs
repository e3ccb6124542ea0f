using System;
using System.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;


namespace ElbeLia.Commands;

/// <summary>
/// Toggles the current scene as the story's primary scene, and records the previous primary scene
/// so the change can be undone.
/// </summary>
public sealed class PrimarySceneCommand : BaseCommand, IHistoryData, ISerializable
{
    const string PrimarySceneGuidSerializationName = "primarySceneGuid";

    internal PrimarySceneCommand()
    {
        Enabled = false;
        Visible = true;
        Image = StockResources.GetSharedImage(StockImages.Empty);
        Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.ViewChanged;
        QuickAccessKey = "PC";
    }

    public override string Text => Resources.Primary;

    public override string ToolTipTitle => Resources.PrimarySceneToolTip;

    protected override void OnExecute(params object[] values)
    {
        var primaryScene = ProgramState.Story.Primary;
        var currentScene = ProjectProvider.CurrentScene;

        // Choosing the scene that is already primary does nothing, so no empty undo step is
        // recorded.
        if (primaryScene != currentScene)
        {
            using (var undoGroup = Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(Resources.PrimaryScene))
            {
                // The command registers itself before the change, so its saved state holds the old
                // primary scene's Guid and undo restores that one.
                undoGroup.Add(this);

                ProgramState.Story.Primary = ProjectProvider.CurrentScene;

                // Resets the scene index display after the primary scene changes.
                RibbonSceneIndexCommand.SetSceneIndex(0);
            }
        }
    }

    protected override void OnUpdate()
    {
        // The checked state reads ProgramState while enablement reads ProjectProvider, and the two
        // need not agree.
        Enabled = HasProject && ProjectProvider.CurrentScene is not null;
        Visible = true;

        if (ProgramState.CurrentScene is not null)
        {
            Checked = ProgramState.Story.Primary == ProgramState.CurrentScene;
        }
        else
        {
            Checked = false;
        }
    }

    #region IHistoryData Members

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(PrimarySceneGuidSerializationName, ProgramState.Story.Primary.Guid);
    }

    public IHistoryState Save() => HistoryState.FromISerializable(this);

    /// <summary>
    /// If the stored Guid is missing, the current primary Guid is used, so the primary scene stays
    /// as it is.
    /// </summary>
    public void Restore(IHistoryState state)
    {
        ProgramState.Story.Primary = ProgramState.Story.GetScene(state.Info.TryGetValue(
                                                                     PrimarySceneGuidSerializationName,
                                                                     defaultValue: ProgramState.Story.Primary.Guid)) !;
    }

    #endregion
}
