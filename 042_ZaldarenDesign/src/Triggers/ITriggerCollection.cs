using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Thread-safe list of the triggers owned by a single ITrigger host.
/// </summary>
public interface ITriggerCollection : IThreadSafeList<ITriggerBase>, ITriggerList, Zaldaren.ProjectVisitor.IProjectNode
{
    ITrigger ITrigger { get; set; }

    /// <summary>
    /// Jump trigger
    /// </summary>
    bool HasJumpTrigger { get; }

    /// <summary>
    /// Button Event (ClickOrTap)
    /// </summary>
    bool HasButtonEventTrigger { get; }

    /// <summary>
    /// True when at least one trigger in the collection is a submit button trigger.
    /// </summary>
    bool HasSubmitButtonTrigger { get; }

    /// <summary>
    /// DoubleClick event
    /// </summary>
    bool HasDoubleClickEventTrigger { get; }

    /// <summary>
    /// True when any trigger navigates.
    /// </summary>
    bool HasNavigationTrigger { get; }

    /// <summary>
    /// Gets the version for this instance.
    /// </summary>
    /// <value>The version.</value>
    int Version { get; }

    /// <summary>
    /// Looks up a trigger by its GUID.
    /// </summary>
    ITriggerBase GetTrigger(Guid guid);

    /// <summary>
    /// Adds a trigger; change events are raised only when canRaiseEvents is true.
    /// </summary>
    void InternalAdd(ITriggerBase item, bool canRaiseEvents);

    /// <summary>
    /// Moves a trigger to a new position, which changes the order in which triggers are published.
    /// </summary>
    void MoveToIndex(int fromindex, int toindex);

    /// <summary>
    /// Rewrites stored GUIDs after objects have been renamed or re-keyed.
    /// </summary>
    void UpdateGuids(GuidChangedEventArgs e);

    /// <summary>
    /// List all variables that have associated triggers
    /// </summary>
    /// <returns>IList&lt;VariableReferenceItem&gt;.</returns>
    IList<VariableReferenceItem> GetVariablesUsed();

    /// <summary>
    /// Replaces this collection's contents with those of source.
    /// </summary>
    void CopyFrom(ITriggerCollection source);

    void Add(ITriggerBase trigger);

    void Remove(ITriggerBase trigger);

    ITriggerBase FindTriggerByGuid(Guid guid);

    /// <summary>
    /// Returns the triggers whose event type matches any of values.
    /// </summary>
    List<ITriggerBase> GetTriggersByEventType(params string[] values);

    /// <summary>
    /// Replaces references to oldguid with newguid across the triggers.
    /// </summary>
    void ReplaceGuid(Guid oldguid, Guid newguid, object activetriggerguid = null);

    /// <summary>
    /// Writes the triggers as player events for obj; customtriggers are extra triggers published
    /// alongside.
    /// </summary>
    void Publish(IPlayerService service, List<bwEvent> eventslist, bwObject obj, object context,
        List<ITriggerBase> customtriggers = null, object variablesStorageContext = null);

    /// <summary>
    /// Remaps GUIDs in pasted triggers using the old-to-new map.
    /// </summary>
    void PasteComplete(Dictionary<Guid, Guid> oldguids);

    List<Guid> GetVariableGuids();

    /// <summary>
    /// Points triggers at a replaced asset.
    /// </summary>
    void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo);
    
    /// <summary>
    /// Reports the assets the triggers use to the calculator.
    /// </summary>
    void AddAssetReference(IAssetUsageCalculator calculator);

    void UpdateVariable(IVariable oldVariable, IVariable newVariable);

    void RenameVariable(IVariable variable, string oldName, string newName);

    bool HasBranching(TriggerBranchingType triggerBranchingType);

    /// <summary>
    /// First trigger that performs action on the given GUID.
    /// </summary>
    ITriggerBase FindTriggerByAction(Action action, Guid guid);

    List<ITriggerBase> FindTriggersByActionType(Action action);

    /// <summary>
    /// Find a list of triggers containing matching event names.
    /// </summary>
    /// <param name="eventtype">The event type.</param>
    /// <param name="name">The event name to search.</param>
    /// <returns></returns>
    List<ITriggerBase> FindTriggersByEventTypeAndName(string eventtype, string name);

    /// <summary>
    /// Pastes clipboard triggers, skipping excludeTriggers; returns a GUID mapping table.
    /// </summary>
    System.Collections.Hashtable Paste(List<ITriggerBase> excludeTriggers);
}
