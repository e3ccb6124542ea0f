/*
 * Ordered, history-tracked, serializable collection of one trigger's condition items. It offers
 * lookup by Guid, moving an item to a new index, bulk Guid replacement, and AddCondition, which
 * takes an optional callback that receives the new item.
 */
using System;
using Zaldaren.Collections;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Triggers;

public interface ITriggerConditions :
    IHistoryCollectionBase<ITriggerConditionItem>,
    ISerializedCollectionBase<ITriggerConditionItem>,
    IXSerializable, IXElementCreator
{
    ITriggerBase Trigger { get;  }
    int IndexOf(Guid guid);
    void ReplaceGuidFast(Guid oldGuid, Guid newGuid);
    void Move(int newIndex, ITriggerConditionItem value);
    ITriggerConditionItem AddCondition(Action<ITriggerConditionItem> initializeItem = null);
}
