/*
 * Holds a trigger's action payload: an event string, action name and subtype, target identifiers
 * for slides, scenes, layers and interactions, plus email and open targets. It also wraps browser
 * options and any custom action data.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable()]
public class TriggerData : ImportBase
{
    public string OnStringEvent { get; private set; }
    public string ActionName { get; private set; }
    public int ActionSubType { get; private set; }
    public Guid JumpToSlideGuid { get; private set; }
    public Guid JumpToSceneGuid { get; private set; }
    public Guid ShowSubSlideGuid { get; private set; }
    public Guid HideSubSlideGuid { get; private set; }
    public Guid ClearInteractionGuid { get; private set; }
    public Guid SubmitInteractionGuid { get; private set; }
    public Guid ReviewInteractionGuid { get; private set; }
    public string Email { get; private set; }
    public string Open { get; private set; }
    public BrowserOptions OpenOptions { get; private set; }
    public CustomActionData CustomActionData { get; private set; }

    /// <summary>
    /// Every value comes from the same-named property of the source data object, and the
    /// identifiers are kept as read without being checked against existing slides.
    /// </summary>
    public TriggerData(object triggerData)
    {
        OnStringEvent = GetProperty<string>(triggerData, "OnStringEvent");
        ActionName = GetProperty<string>(triggerData, "ActionName");
        ActionSubType = GetProperty<int>(triggerData, "ActionSubType");
        JumpToSlideGuid = GetProperty<Guid>(triggerData, "JumpToSlideGuid");
        JumpToSceneGuid = GetProperty<Guid>(triggerData, "JumpToSceneGuid");
        ShowSubSlideGuid = GetProperty<Guid>(triggerData, "ShowSubSlideGuid");
        HideSubSlideGuid = GetProperty<Guid>(triggerData, "HideSubSlideGuid");
        ClearInteractionGuid = GetProperty<Guid>(triggerData, "ClearInteractionGuid");
        SubmitInteractionGuid = GetProperty<Guid>(triggerData, "SubmitInteractionGuid");
        ReviewInteractionGuid = GetProperty<Guid>(triggerData, "ReviewInteractionGuid");
        Email = GetProperty<string>(triggerData, "Email");
        Open = GetProperty<string>(triggerData, "Open");
        // OpenOptions is always constructed from whatever value is read. CustomActionData is built
        // only for a non-null value and otherwise stays null, so callers must check it before use.
        OpenOptions = new(GetProperty<object>(triggerData, "OpenOptions"));
        object csd = GetProperty<object>(triggerData, "CustomActionData");

        if (csd is not null)
        {
            CustomActionData = new CustomActionData(csd);
        }
    }
}
