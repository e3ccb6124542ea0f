using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Resources;
using ElbeLia;
using ElbeLia.Properties;
using System.Linq;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Windows.Forms.Forms;
using ElbeLia.Controls;

namespace ElbeLia.Commands;

public class RibbonPlayerPropertiesCommand : BaseCommand
{
    public IFormResponder<PlayerPropertiesDialog> Responder { get; set; }

    public RibbonPlayerPropertiesCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged;
        Image = StockResources.GetSharedImage(StockImages.Player);
        QuickAccessKey = "PP";
    }

    public override string Text
    {
        get { return ElbeLia.Properties.Resources.AndPlayer; }
    }

    public override string ToolTipTitle
    {
        get { return ElbeLia.Properties.Resources.PlayerToolTip; }
    }

    protected override void OnExecute(params object[] values)
    {
        // Only works in the current project, which means it has to be created
        if (HasProject)
        {
            // Get the relevant tab for the player properties view
            PlayerTabType? tabType = values.OfType<PlayerTabType?>().FirstOrDefault();

            // Show the player properties view and get back the players factory. When Show() is finished this player
            // factory has all the correct values for the current player.
            if (PlayerPropertiesDialog.Show(Project.PlayersFactory, Responder, tabType))
            {
                ((IPlayerDataProvider)Project).PlayerData = Project.PlayersFactory.CurrentPlayer;
                // The project is marked dirty only when the dialog returns true.
                Project.MakeDirty();

                if (MainForm.SlideView != null)
                {
                    if (MainForm.SlideView.NotesTextBox != null)
                    {
                        MainForm.SlideView.NotesTextBox.UpdateColorSchemeFromPlayerData(((IPlayerDataProvider)Project).PlayerData,
                            ProjectProvider.CurrentSlide as Zaldaren.Player.IPlayerTranscript);
                    }

                    // Invalidate(true) also repaints child controls, so the notes box shows the
                    // new colors.
                    MainForm.SlideView.Invalidate(true);
                }

                Command.NotifyPlayerPropertiesChanged();
            }
            else
            {
                // Always set the correct player data in the current project, this means that changes made in the player properties
                // view get saved into the player data even if cancel is clicked. This is intentional to ensure there is always
                // player data for the current project.
                ((IPlayerDataProvider)Project).PlayerData = Project.PlayersFactory.CurrentPlayer;
            }

            // The main form is brought forward again after the modal dialog closes, on both the
            // confirm and the cancel path.
            MainForm.BringToFront();

            if (Stage != null)
            {
                Stage.Invalidate();
            }
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
