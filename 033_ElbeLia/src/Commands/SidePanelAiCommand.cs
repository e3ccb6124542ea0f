using System.Diagnostics.CodeAnalysis;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Engagement;
using static Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands;

/// <summary>
/// The class has only a private constructor and an OnExecute that does nothing; it serves to show
/// or hide the AI panel entry through OnUpdate.
/// </summary>
[SuppressMessage("Correctness", "AV1008:Class should not be static")]
public sealed class SidePanelAiCommand : BaseCommand
{
    public override string Text => "AI Assistant";

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Subscribing to ViewChanged and CurrentSlideChanged makes OnUpdate rerun when the view or the
    /// slide changes, so visibility follows the current view.
    /// </summary>
    private SidePanelAiCommand() => Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;

    protected override void OnExecute(params object[] values)
    {
        // ignore this
    }

    /// <summary>
    /// Hidden in views 3, 12, 14 and 1, and whenever the AI Assistant subscription feature is
    /// unavailable; both conditions must hold to show it.
    /// </summary>
    protected override void OnUpdate() => Visible = View is not 3
                                                        and not 12
                                                        and not 14
                                                        and not 1
                                                        && Features.AiAssistantSubscription.IsAvailable();
}
