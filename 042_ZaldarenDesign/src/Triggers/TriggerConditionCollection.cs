/*
 * Holds the ordered conditions of one trigger, which can be built empty for a trigger, read from
 * XML or copied from another collection. When reading XML, the base class calls CreateChildItem
 * for each child element and gets a TriggerConditionItem back. Replacing a GUID and listing GUIDs
 * are both handed down to the individual conditions.
 */
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.Design.Triggers;

[Serializable]
public sealed class TriggerConditionCollection : HistoryCollectionBase<ITriggerConditionItem>, ITriggerConditions, IIdentifierOwner
{

    /// <summary>
    /// Only the trigger constructor and the Trigger setter assign this, so after the XML or copy
    /// constructors it stays null until someone sets it.
    /// </summary>
    ITriggerBase trigger;

    public TriggerConditionCollection(ITriggerBase trigger)
    {
        this.trigger = trigger;
    }


    public TriggerConditionCollection(XElement xelement, IXContext context) : base(xelement, context)
    {
    }


    public TriggerConditionCollection(TriggerConditionCollection other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }


    protected override ITriggerConditionItem CreateChildItem(XElement xelement, IXContext context)
    {

        return new TriggerConditionItem(xelement, context);
    }


    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    [SuppressMessage(category: "SYSLIB0051", checkId: "SYSLIB", Justification = "Binary serialization to clipboard can be used for unmanaged data packages")]
    TriggerConditionCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
    protected override void DisposeManagedResources()
    {
        // Child conditions are disposed before the base cleanup runs.
        this.DisposeChildResources();

        base.DisposeManagedResources();
    }
    public ITriggerBase Trigger
    {
        get => trigger;
        set => trigger = value;
    }

    public void ReplaceGuidFast(Guid oldguid, Guid newguid)
    {
        foreach (var condition in this)
            condition.ReplaceGuidFast(oldguid, newguid);
    }

    public ITriggerConditionItem AddCondition(Action<ITriggerConditionItem> initializeItem = null)
    {
        var condition = new TriggerConditionItem();
        // The callback runs before Add, so the item is already set up when it joins the
        // collection.
        initializeItem?.Invoke(condition);
        Add(condition);
        return condition;
    }

    int ITriggerConditions.IndexOf(Guid guid) => IndexOf(guid);

    /// <summary>
    /// The interface takes the index first, while MoveTo takes the item first.
    /// </summary>
    void ITriggerConditions.Move(int newIndex, ITriggerConditionItem value) => MoveTo(value, newIndex);

    /// <summary>
    /// Conditions that do not implement IIdentifierOwner add no GUIDs.
    /// </summary>
    IEnumerable<(Guid, IIdentifierOwner)> IIdentifierOwner.Guids => this.OfType<IIdentifierOwner>().SelectMany(item => item.Guids);
}
