using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ComponentModel;
using Zaldaren.Design.Ai;
using Zaldaren.Player;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// Let's start with the interface precursing the implementation of all the plumbing we are going to need.
/// </summary>
public interface IPreviewView
{
    /// <summary>
    /// The preview window: playback, replay, variables and the AI chat side panel.
    /// </summary>
    event EventHandler Opened;
    event EventHandler Closed;
    event EventHandler ChatPanelOpened;

    bool Visible { get; set; }
    IPlayerContentProvider ContentProvider { get; set; }
    string StartingID { get; set; }
    RibbonRenderer RibbonRenderer { get; set; }
    /// <summary>
    /// The formview sometimes has a current slide that may in fact be hidden
    /// </summary>
    ISlide CurrentSlide{ get; set; }
    /// <summary>
    /// The chat panel can float or be docked, through AiChatSidePanelHost.
    /// </summary>
    CollapsibleControl AiChatSidePanel { get; }
    /// <summary>
    /// Ready tells whether playback commands can be used yet.
    /// </summary>
    bool Ready { get; }
    bool IsPreviewingThreeSixtyDegreeImage { get; }
    bool AreDefaultCommandsAvailable { get; }
    bool AreInteractionCommandsAvailable { get; }
    bool ChatEnabled { get; set; }
    CollapsibleControl.SidePanelHost AiChatSidePanelHost { get; set; }

    void BringToFront();

	void ShowProgress();
	/// <summary>
	/// This overload matches the event handler signature, so it can be attached to progress events
	/// directly.
	/// </summary>
	void ShowProgress(object sender, ProgressEventArgs e);

	void Hide();
    void Play(IPlayerContentProvider contentProvider);
    void Stop();
    void RestartPreview();
    void Edit(ISlide slide);
    void ReplayAll();
    void ReplayScene();
    void ReplaySlide();
    void ResetInteraction();
    void ShowDevTools();
    /// <summary>
    /// Reads and writes player variables by name while the preview runs.
    /// </summary>
    string GetVariable(string name);

    void RestartStep();

    void SetVariable(string name, string value);

    void FocusChat();
    void ToggleChat();
    void ChatFloatingChanged(object sender, EventArgs e);
    /// <summary>
    /// Queries the running player, so the result arrives asynchronously.
    /// </summary>
    Task<List<string>> GetVisibleLayerIdsAsync();
}
